/*
 * Builds a character by combining per-part asset bundles onto a base skeleton.
 * CharacterGenerator.ReadyToUse loads a database bundle once and turns its records into a static
 * table grouped by character and category. Any Prepare or Change call needs that table, so
 * ReadyToUse must report true first. A Prepare method then picks one CharacterElement per
 * category, and ConfigReady is polled until each element's bundle and asset request finish.
 * Generate then copies each part's skinned mesh onto the base root, rebinding bones by name.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// One selectable character part. It has an ID name and a bundle name, which both opens its asset
/// bundle and names the GameObject asset loaded from it.
/// </summary>
[System.Serializable]
public class CharacterElement
{
    public string name;
    public string bundleName;

    

    ABResource resCharacter;

    AssetBundleRequest gameObjectRequest = null;

    public CharacterElement(string name, string bundleName)
    {
        this.name = name;
        this.bundleName = bundleName;
    }

    public void Clear()
    {
        if (resCharacter != null)
        {
            resCharacter.Close();
            resCharacter = null;
        }
        gameObjectRequest = null;
    }

    /// <summary>
    /// Creates the bundle resource on first access, so reading IsLoaded starts the download. Clear
    /// closes the resource and resets the request, so the next access opens a new one.
    /// </summary>
    public ABResource WWW
    {
        get
        {
            if (resCharacter == null)
            {
                resCharacter = new ABResource(bundleName);
            }

            return resCharacter;
        }
        set
        {
            resCharacter = value;
        }
    }

    /// <summary>
    /// A polled state machine. It returns false until the bundle is done. The first call after that
    /// starts an async load of the GameObject named bundleName and still returns false, and later
    /// calls return false until that request finishes. If the finished bundle has no assetBundle,
    /// it reports true with no request, and GetGameObject then returns null.
    /// </summary>
    public bool IsLoaded
    {
        get
        {
            if (!WWW.IsDone()) return false;
            if (WWW.assetBundle != null)
            {
                //A -r Revise 20170227.    
                if (gameObjectRequest == null)
                {
                    gameObjectRequest = WWW.assetBundle.LoadAsync(bundleName, typeof(GameObject));
                    return false;
                }
            
                if (!gameObjectRequest.isDone)
                {
                    return false;
                }
            }

            return true;
        }
    }

    /// <summary>
    /// Returns a new instance of the loaded asset, passed through Managers.ShaderSetting. It
    /// returns null when bAsyncLoad is false or no asset has loaded, so IsLoaded should have
    /// reported true first.
    /// </summary>
    public GameObject GetGameObject(bool bASyncLoad)
    {
        if (bASyncLoad)
        {
            if (gameObjectRequest != null && gameObjectRequest.asset != null)
            {
                GameObject newGameObject = (GameObject)Component.Instantiate(gameObjectRequest.asset);

                Managers.ShaderSetting<SkinnedMeshRenderer>(newGameObject);

                return newGameObject;
            }
        }

        return null;
    }
}

public class CharacterElementHolder
{
    public List<CharacterElement> content;
}

public class CharacterGenerator
{
    /// <summary>
    /// Static table shared by all generators, keyed by character name, then lowercased category,
    /// with that category's elements in database order. It stays null until ReadyToUse finishes.
    /// </summary>
    static Dictionary<string, Dictionary<string, List<CharacterElement>>> sortedElements;

    string currentCharacter;
    /// <summary>
    /// Holds one chosen element per category; Generate builds exactly these parts.
    /// </summary>
    public Dictionary<string, CharacterElement> currentConfiguration = new Dictionary<string, CharacterElement>();

    static ABResource resElement = null;

    public static void Clear()
    {
        if (sortedElements != null)
        {
            foreach (Dictionary<string, List<CharacterElement>> subDict in sortedElements.Values)
            {
                foreach (List<CharacterElement> elementList in subDict.Values)
                {
                    foreach (CharacterElement element in elementList)
                    {
                        element.Clear();
                    }
                }
            }
        }
    }

    /// <summary>
    /// True only when every configured element reports IsLoaded, and an empty configuration is
    /// ready at once. Polling this is what drives each element's download and asset request.
    /// </summary>
    public bool ConfigReady
    {
        get
        {
            foreach (CharacterElement element in currentConfiguration.Values)
            {
                if (!element.IsLoaded) return false;
            }

            return true;
        }
    }

    /// <summary>
    /// Creates the with random config.
    /// </summary>
    /// <returns></returns>
    /// <param name="character">also equals the prefix of coordinate bundle</param>
    public static CharacterGenerator CreateWithRandomConfig(string character)
    {
        CharacterGenerator returnValue = new CharacterGenerator();
        // table로부터 random으로 장신구, 옷, 얼굴, 머리색, 머리형태, 눈, 치마, 옷이랑 슬롯 만들어내기
        returnValue.PrepareRandomConfig(character);
               
        return returnValue;
    }

    /// <summary>
    /// Creates the with config.
    /// </summary>
    /// <returns></returns>
    /// <param name="config">character|element1.ID|element2.ID...</param>
    public static CharacterGenerator CreateWithConfig(string config)
    {
        CharacterGenerator returnValue = new CharacterGenerator();
        returnValue.PrepareConfig(config);

        return returnValue;
    }

    /// <summary>
    /// Starts with an empty configuration, to be filled by PrepareConfigPMO.
    /// </summary>
    public static CharacterGenerator CreatePMOGenerator()
    {
        CharacterGenerator returnValue = new CharacterGenerator();

        return returnValue;
    }

    /// <summary>
    /// Prepares the random config.
    /// </summary>
    /// <param name="character"></param>
    public void PrepareRandomConfig(string character)
    {
        currentConfiguration.Clear();
        // Lowercased to match the table keys. The table only ever has the key "girl", so any other
        // character throws KeyNotFoundException.
        this.currentCharacter = character.ToLower();

        foreach (KeyValuePair<string, List<CharacterElement>> kvp in sortedElements[currentCharacter]) // ToLower
        {
            // Integer Random.Range excludes its maximum, so any index from 0 to Count - 1 can be
            // picked.
            currentConfiguration.Add(kvp.Key, kvp.Value[Random.Range(0, kvp.Value.Count)]);
        }
    }

    /// <summary>
    /// Fills only categories whose names start with body, face or hair, each with the element at
    /// the given index. Other categories are left out, and an index outside a list throws.
    /// </summary>
    public void PrepareConfigPMO(string character, int nBodyIdx, int nFaceIdx, int nHairIdx)
    {
        currentConfiguration.Clear();
        this.currentCharacter = character.ToLower();

        foreach (KeyValuePair<string, List<CharacterElement>> kvp in sortedElements[currentCharacter]) // ToLower
        {
            if (kvp.Key.StartsWith("body"))
            {
                currentConfiguration.Add(kvp.Key, kvp.Value[nBodyIdx]);
            }
            else if (kvp.Key.StartsWith("face"))
            {
                currentConfiguration.Add(kvp.Key, kvp.Value[nFaceIdx]);
            }
            else if (kvp.Key.StartsWith("hair"))
            {
                currentConfiguration.Add(kvp.Key, kvp.Value[nHairIdx]);
            }
        }
    }


    /// <summary>
    /// Prepares the config.
    /// </summary>
    /// <param name="config">character|element1.ID|element2.ID...</param>
    public void PrepareConfig(string config)
    {
        // Lowercasing the whole string lets category and name match the lowercase table keys.
        config = config.ToLower();

        string[] elementArray = config.Split('|');

        currentCharacter = elementArray[0];

        currentConfiguration = new Dictionary<string, CharacterElement>();
        // After the character name, fields are read as category, name pairs; for
        // "girl|body|X|hair|Y", body maps to X and hair to Y. An unmatched name is skipped, an
        // unknown category throws, and an odd field count indexes past the array.
        for (int i = 1; i < elementArray.Length;)
        {
            string category = elementArray[i++];
            string name = elementArray[i++];

            CharacterElement findIt = null;
            foreach (CharacterElement element in sortedElements[currentCharacter][category])
            {
                if (element.name.ToLower() != name.ToLower()) continue;

                findIt = element;
                break;
            }

            if (findIt == null) continue;

            currentConfiguration.Add(category, findIt);
        }
    }

    /// <summary>
    /// Produces the pipe-separated format PrepareConfig reads, such as "girl|body|X|hair|Y", in the
    /// dictionary's enumeration order.
    /// </summary>
    public string GetConfig()
    {
        string returnValue = currentCharacter;

        foreach (KeyValuePair<string, CharacterElement> kvp in currentConfiguration)
        {
            returnValue += "|" + kvp.Key + "|" + kvp.Value.name;
        }

        return returnValue;
    }

    /// <summary>
    /// Stores and returns the element at nIdx only when the category's current element is found in
    /// its list; otherwise the category is set to null. The category must already be configured, or
    /// the indexer throws.
    /// </summary>
    public CharacterElement ChangeElement(string category, int nIdx)
    {
        List<CharacterElement> elementList = sortedElements[currentCharacter][category];
        CharacterElement ret = null;
        for (int nElement = 0; nElement < elementList.Count; nElement++)
        {
            if(elementList[nElement] != currentConfiguration[category])
                continue;

            ret = elementList[nIdx];
            break;
        }

        currentConfiguration[category] = ret;
        return ret;
    }

    public void ChangeElement(string category, string itemName)
    {
        List<CharacterElement> elementList = sortedElements[currentCharacter][category];
        CharacterElement element = null;
        foreach (CharacterElement e in elementList)
        {
            if (e.name.ToLower() != itemName.ToLower()) continue;

            element = e;
            break;
        }

        // Names match case-insensitively, and if none matches, the category becomes null rather
        // than staying unchanged.
        currentConfiguration[category] = element;
    }

    /// <summary>
    /// The first call creates the database bundle resource, and this returns false while it loads.
    /// Once the bundle is done, the table is parsed, sortedElements is built and the resource is
    /// closed. Later calls return true at once.
    /// </summary>
    static public bool ReadyToUse
    {
        get
        {
            if (sortedElements != null)
                return true;

            if (resElement == null)
            {
                resElement = new ABResource("CharacterElementDatabase");
            }

            if (!resElement.IsDone())
            {
                return false;
            }

            CharacterElementHolder elementHolder = new CharacterElementHolder();

            elementHolder.content = new List<CharacterElement>();

            TextAsset asset = resElement.GetObject() as TextAsset;

            using (BinaryReader file = new BinaryReader(new MemoryStream(asset.bytes)))
            {
                // Each record is two BinaryReader length-prefixed strings, ID then bundle file
                // name, read until the stream ends.
                while (file.PeekChar() != -1)
                {
                    string ID = file.ReadString();
                    string fullname = file.ReadString();

                    // Stripping the .assetbundle extension gives the name used both to open the
                    // bundle and to load its GameObject.
                    fullname = fullname.Replace(".assetbundle", string.Empty);

                    CharacterElement element = new CharacterElement(ID, fullname);

                    if (!elementHolder.content.Contains(element))
                        elementHolder.content.Add(element);
                }

                file.Close();
            }

            sortedElements = new Dictionary<string, Dictionary<string, List<CharacterElement>>>();

            foreach (CharacterElement element in elementHolder.content)
            {
                // The category is the lowercased text before the first underscore, so a bundle
                // named Body_0001_00_00 is filed under "body".
                string[] categoryArray = element.bundleName.Split('_');
                // Every element is filed under the character "girl", whatever its name.
                string character = "girl";
                string category = categoryArray[0].ToLower();
                if (!sortedElements.ContainsKey(character))
                {
                    sortedElements.Add(character, new Dictionary<string, List<CharacterElement>>());
                }

                if (!sortedElements[character].ContainsKey(category))
                {
                    sortedElements[character].Add(category, new List<CharacterElement>());
                }

                sortedElements[character][category].Add(element);
            }

            resElement.Close();
            resElement = null;

            return true;
        }
    }

    static public string AssetbundleBaseURL
    {
        get
        {
            return "Data/Character";
        }
    }

    static public string CharacterBaseURL
    {
        get
        {
            // Built from AssetBundleManager.Instance.webAddr, so that instance must exist when
            // this is read.
            return AssetBundleManager.Instance.webAddr + "AssetBundles/Resources/Character/";
        }
    }

    /// <summary>
    /// Instantiates the base character from the resource manager, names it after the current
    /// character and places it at vCharPos before adding parts. Returns null if the base object is
    /// not available.
    /// </summary>
    public GameObject GeneratePMO(Vector3 vCharPos, bool bFirstLoad, bool bAsyncLoad)
    {
        Object girlBase = ABResourceMgr.Instance.GetObject("Girl_characterbase", "characterbase", typeof(GameObject));

        if (girlBase)
        {
            GameObject root = Component.Instantiate(girlBase) as GameObject;
            root.name = currentCharacter;
            root.transform.position = vCharPos;

            return Generate(root, bFirstLoad, bAsyncLoad);
        }

        return null;
    }


    // Generating 
    public GameObject Generate(GameObject root, bool bFirstLoad, bool bAsyncLoad)
    {
        float fDebugTime = Time.realtimeSinceStartup;

        // Reused for each part and cleared after that part's bones are assigned.
        List<Transform> boneList = new List<Transform>();

        // generate girlBase
        Transform[] transList = root.GetComponentsInChildren<Transform>();

        SkinnedMeshRenderer[] subList = root.GetComponentsInChildren<SkinnedMeshRenderer>();

        // Body and Hair meshes already on the base are removed so the configured parts replace
        // them; Destroy takes effect at frame end.
        foreach (SkinnedMeshRenderer smr in subList)
        {
            if (smr.name.Contains("Body") || smr.name.Contains("Hair"))
            {
                GameObject.Destroy(smr.gameObject);
            }
        }
        
        foreach (CharacterElement element in currentConfiguration.Values)
        {
            // Face parts are added only when bFirstLoad is set, and they get their own copy of the
            // mesh, while other parts share the loaded mesh.
            if (element.name.ToLower().Contains("face"))
            {
                if (bFirstLoad)
                {
                    GameObject info = element.GetGameObject(bAsyncLoad);
                    if (info != null)
                    {
                        SkinnedMeshRenderer smrInfo = info.GetComponentInChildren<SkinnedMeshRenderer>();
                        if (smrInfo != null)
                        {
                            // Create new smr. 
                            GameObject newPart = new GameObject();
                            SkinnedMeshRenderer smrNewPart = newPart.AddComponent<SkinnedMeshRenderer>();

                            // Set SharedMesh.
                            smrNewPart.sharedMesh = Component.Instantiate(smrInfo.sharedMesh) as Mesh;

                            // Set Layer
                            smrNewPart.gameObject.layer = CharacterCommon.CharacterLayer;   //A - A 20180312.

                            // To save time, We confine the trans finding to 'transList'. 
                            foreach (Transform trans1 in smrInfo.bones)
                            {
                                // Bones are rebound by name to the base root's transforms,
                                // captured before any part was added. A source bone with no
                                // same-named transform is left out, and each matching transform is
                                // added in turn.
                                foreach (Transform trans2 in transList)
                                {
                                    if (trans1.name == trans2.name)
                                    {
                                        boneList.Add(trans2);
                                    }
                                }
                            }

                            // Set Bones.
                            smrNewPart.bones = boneList.ToArray();

                            // Set Materials.
                            smrNewPart.sharedMaterials = smrInfo.sharedMaterials;

                            newPart.transform.parent = root.transform;
                            newPart.name = smrInfo.sharedMesh.name;

                            // Clear boneList.
                            boneList.Clear();

                            // Once its mesh, bones and materials are copied to the new part, the
                            // loaded renderer object and then the loaded instance are destroyed.
                            GameObject.Destroy(smrInfo.gameObject);

                            // Shader Override
                            Managers.ShaderSetting<SkinnedMeshRenderer>(newPart);
                        }
                        GameObject.Destroy(info);
                    }
                }
            }
            else
            {
                GameObject info = element.GetGameObject(bAsyncLoad);
                if (info != null)
                {
                    SkinnedMeshRenderer smrInfo = info.GetComponentInChildren<SkinnedMeshRenderer>();
                    if (smrInfo != null)
                    {
                        // Create new smr. 
                        GameObject newPart = new GameObject();
                        SkinnedMeshRenderer smrNewPart = newPart.AddComponent<SkinnedMeshRenderer>();

                        // Set SharedMesh.
                        smrNewPart.sharedMesh = smrInfo.sharedMesh;

                        // Set Layer
                        smrNewPart.gameObject.layer = CharacterCommon.CharacterLayer;   //A - A 20180312.

                        // To save time, We confine the trans finding to 'transList'. 
                        foreach (Transform trans1 in smrInfo.bones)
                        {
                            // Same name-based bone rebinding as for face parts.
                            foreach (Transform trans2 in transList)
                            {
                                if (trans1.name == trans2.name)
                                {
                                    boneList.Add(trans2);
                                }
                            }
                        }

                        // Set Bones.
                        smrNewPart.bones = boneList.ToArray();

                        // Set Materials.
                        smrNewPart.sharedMaterials = smrInfo.sharedMaterials;

                        newPart.transform.parent = root.transform;
                        newPart.name = smrInfo.sharedMesh.name;

                        // Clear boneList.
                        boneList.Clear();

                        GameObject.Destroy(smrInfo.gameObject);
                    }
                    // The loaded instance is destroyed once its renderer data has been copied.
                    GameObject.Destroy(info);
                }
            }
        }

        // An Animation component is added when missing, so clips can be attached and played later.
        Animation animation = root.GetComponent<Animation>();

        if (animation == null)
        {
            // Insert Animation Component for playing animation later.
            Animation newAnimation = root.AddComponent<Animation>();
        }

        // Logs the elapsed real time in milliseconds.
        Managers.DebugLog("Generating character took: " + (Time.realtimeSinceStartup - fDebugTime)*1000.0f + " ms");

        return root;
    }
}
