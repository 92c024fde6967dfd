/*
 * Builds a lookup of dialog sequences keyed by a type string from several loaded tables, and hands
 * callers fresh copies of them. SetData must run after the tables are loaded. It first records
 * talkers from the NPC table, then reads ten dialog tables in a fixed order, grouping consecutive
 * records that share szType and merging groups with the same key through StoreList. It empties and
 * nulls the eight dialog tables after the first. GetData clones a stored group, expands Insert
 * entries into the group their text names, and stamps every result with the requested key.
 */
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// One dialog line: the speaking NPC id, a line kind, text, delay, optional answers, an animation
/// and a voice string; Clone copies the answer list so callers can edit their copy.
/// </summary>
public class Dialog : ICloneable
{
    /// <summary>
    /// One selectable reply: SetData pairs the reply text with the entry at the same position in
    /// the record's funcAnswer column.
    /// </summary>
    public class Answer : ICloneable
    {
        public string answer;
        public string type;
        public Answer(string answer, string type)
        {
            this.answer = answer;
            this.type = type;
        }
        public object Clone()
        {
            return new Answer(answer, type);
        }
    }


    /// <summary>
    /// NPC id taken from the source record (wNpcID, or wID for tutorial records).
    /// </summary>
    public int talker;
    public DialogDataType datatype;
    public string talk;
    public List<Answer> answers = new List<Answer>();
    public float fDelay;
    /// <summary>
    /// Not set by any constructor; Clone copies this reference to the new dialog.
    /// </summary>
    public UnityEngine.GUI.WindowFunction func;

    /// <summary>
    /// Not set by any constructor and not copied by Clone; GetData writes the group key here on
    /// every dialog it returns.
    /// </summary>
    public string szDialogType;
    public string szAnimation;
    public string szVoice;

    // 사운드 얻을 테이블 인덱스
    public Dialog(int talker, DialogDataType datatype, string talk, float fDelay)
    {
        this.talker = talker;
        this.datatype = datatype;
        this.talk = talk;
        this.fDelay = fDelay;
        // Animation and voice start as empty strings rather than null when the shorter
        // constructors are used.
        szAnimation = string.Empty;
        szVoice = string.Empty;
    }
    public Dialog(int talker, DialogDataType datatype, string talk, float fDelay, string szAnimation)
    {
        this.talker = talker;
        this.datatype = datatype;
        this.talk = talk;
        this.fDelay = fDelay;
        this.szAnimation = szAnimation;
        szVoice = string.Empty;
    }
    public Dialog(int talker, DialogDataType datatype, string talk, float fDelay, string szAnimation, string szVoice)
    {
        this.talker = talker;
        this.datatype = datatype;
        this.talk = talk;
        this.fDelay = fDelay;
        this.szAnimation = szAnimation;
        this.szVoice = szVoice;
    }

    public object Clone() 
    {
        // The answers are copied one by one, so removing an answer from a clone leaves the stored
        // dialog unchanged; func is the same delegate reference on both.
        var newDialog = new Dialog(talker,datatype,talk,fDelay,szAnimation,szVoice);
        newDialog.func = func;
        foreach (var answer in answers)
            newDialog.answers.Add((Answer)answer.Clone());
        return newDialog;
    }

    /// <summary>
    /// Removes only the first answer whose text matches exactly with string equality; if nothing
    /// matches, the list is left as it was.
    /// </summary>
    public void RemoveAnswer(string answer) 
    {
        for (var i = 0; i < answers.Count; i++)
        {
            if (answers[i].answer == answer)
            {
                answers.RemoveAt(i);
                return;
            }
        }

    }
    public override string ToString()
    {
        // Prints the line kind and the text separated by a space, e.g. "Speech Hello".
        return String.Format("{0} {1}", datatype, talk);
    }
}

public static class DialogDefine
{
    public class Talker
    {
        public string Name;
        public string Face;

        public Talker(string Name, string Face)
        {
            this.Name = Name;
            this.Face = Face;
        }
    }

	/// <summary>
	/// Maps an NPC id to its name and face, filled by SetData only for NPC records whose face field
	/// is not empty.
	/// </summary>
	public static	Dictionary<int,Talker>	talker = new Dictionary<int,Talker>();
	/// <summary>
	/// Holds the stored dialog groups keyed by type string. The initial capacity of 3000 only
	/// presizes the table.
	/// </summary>
	private static	Dictionary<string,List<Dialog>>	listDialogs = new Dictionary<string,List<Dialog>>(3000);
    
	/// <summary>
	/// Returns a new list on each call, and an empty list when the key is unknown. An Insert entry
	/// is not returned itself: its text is taken as another key and that group's expanded clones
	/// are spliced in at the same position. For example, group "A" = [Speech, Insert "B", Speech]
	/// with "B" = [Speech, Speech] yields four dialogs.
	/// </summary>
	public static List<Dialog>	GetData(string index)
    {
		var	dialogs = new List<Dialog>();
        if (listDialogs.ContainsKey(index))
        {
            foreach (var d in listDialogs[index])
            {
                if (d.datatype == DialogDataType.Insert)
                {
                    dialogs.AddRange(GetData(GetDialogType(d.talk)).ToArray());
                }
                else
                {
                    // Non-Insert entries are cloned, so the caller can change the returned dialogs
                    // without touching the stored ones.
                    dialogs.Add((Dialog)d.Clone());
                }
            }
        }
		// This runs after the splicing, so dialogs pulled in from an inserted group are stamped
		// with the outer key rather than their own.
		foreach(var d in dialogs)
			d.szDialogType = index;
		
		return	dialogs;
    }

    /// <summary>
    /// Tables are read in a fixed order and records are grouped only while szType stays the same
    /// from one record to the next. A type seen again later is appended to its earlier group by
    /// StoreList.
    /// </summary>
    public static void SetData()
    {
        listDialogs.Clear();
        List<Dialog> list = new List<Dialog>();
        // The "None" list is registered up front and is the first list filled, so records arriving
        // before any type change land in it directly. StoreList then sees the same list object and
        // adds nothing twice.
        listDialogs.Add("None", list);
        
		foreach (var rec in Managers.table.m_tbl_NpcMob.Values)
        {
			if(rec.szFace != string.Empty)
			{
			    // An NPC id is added only if absent, and this dictionary is not cleared, so
			    // entries from an earlier call are kept.
			    if(talker.ContainsKey(rec.wID) == false)
			        talker.Add(rec.wID,new Talker(rec.szName,rec.szFace) );
			}
		}
        

        string curType = "None";
        foreach (var rec in Managers.table.m_tbl_Dialog.Values)
        {
            string type = GetDialogType(rec.szType);
            // For types A, A, B, A the list [A1, A2] is stored when B arrives, [B1] is stored when
            // A returns, and [A3] is later merged into A's list, giving [A1, A2, A3].
            if (curType != type)
            {
                StoreList(curType, list);
				curType = type;
				list = new List<Dialog>();					
            }

            // Unknown or missing data-type text becomes Speech; see GetDialogDataType.
            DialogDataType datetype = GetDialogDataType(rec.szDataType);
            List<Dialog.Answer> listAnswers = null;
            if (datetype == DialogDataType.Question)
            {
                listAnswers = new List<Dialog.Answer>();
                // Both '|' and '/' split entries, so "Yes|No" with "f1/f2" gives two answers:
                // (Yes, f1) and (No, f2).
                string[] answers = rec.listAnswer.Split(new char[] { '|', '/' });
                string[] answerFuncs = rec.funcAnswer.Split(new char[] { '|', '/' });
                // When the counts differ, e.g. "Yes|No" against "f1", no answers are built, but
                // the empty list is still assigned below, so the question has zero answers.
                if (answers.Length == answerFuncs.Length)
                {
                    for (int i = 0; i < answers.Length; i++)
                    {
                        listAnswers.Add(new Dialog.Answer(answers[i], answerFuncs[i]));
                    }
                }
            }

            Dialog data = new Dialog(rec.wNpcID, datetype, rec.szText, rec.fDelay, rec.szAnimation, rec.szSound);
            // Only Question records replace the constructor's empty answer list.
            if (listAnswers != null) data.answers = listAnswers;
            list.Add(data);
        }
        
        foreach (var rec in Managers.table.m_tbl_EndingDialog.Values)             	// 엔딩 크레딧
        {
            string type = GetDialogType(rec.szType);
            if (curType != type)
            {
                StoreList(curType, list);
				curType = type;
				list = new List<Dialog>();					
            }

            DialogDataType datetype = GetDialogDataType(rec.szDataType);

            Dialog data = new Dialog(rec.wNpcID, datetype, rec.szText, rec.fDelay, rec.szAnimation, rec.szSound);
            list.Add(data);
        }
        // The source table is emptied and its reference dropped once its records are copied into
        // dialogs.
        Managers.table.m_tbl_EndingDialog.Clear();
        Managers.table.m_tbl_EndingDialog = null;
        
        foreach (var rec in Managers.table.m_tbl_WeddingDialog.Values)				// 결혼
        {
            string type = GetDialogType(rec.szType);
            if (curType != type)
            {
                StoreList(curType, list);
				curType = type;
				list = new List<Dialog>();					
            }

            DialogDataType datetype = GetDialogDataType(rec.szDataType);

            Dialog data = new Dialog(rec.wNpcID, datetype, rec.szText, rec.fDelay, rec.szAnimation, rec.szSound);
            list.Add(data);
        }
        Managers.table.m_tbl_WeddingDialog.Clear();
        Managers.table.m_tbl_WeddingDialog = null;
        
		foreach(var rec in Managers.table.m_tbl_Letter.Values)						// 편지 보내는 대사
        {
            string type = GetDialogType(rec.szType);
            if (curType != type)
            {
                StoreList(curType, list);
				curType = type;
				list = new List<Dialog>();					
            }

            DialogDataType datetype = GetDialogDataType(rec.szDataType);

            // Letter records carry no animation, so it is set to an empty string.
            Dialog data = new Dialog(rec.wNpcID, datetype, rec.szText, rec.fDelay, string.Empty, rec.szSound);
            list.Add(data);
        }
        Managers.table.m_tbl_Letter.Clear();
        Managers.table.m_tbl_Letter = null;

		foreach(var rec in Managers.table.m_tbl_HoroscopeDialog.Values)
        {
            string type = GetDialogType(rec.szType);
            if (curType != type)
            {
                StoreList(curType, list);
				curType = type;
				list = new List<Dialog>();					
            }

            DialogDataType datetype = GetDialogDataType(rec.szDataType);

            Dialog data = new Dialog(rec.wNpcID, datetype, rec.szText, rec.fDelay, string.Empty, rec.szSound);
            list.Add(data);
        }
        Managers.table.m_tbl_HoroscopeDialog.Clear();
        Managers.table.m_tbl_HoroscopeDialog = null;
        
        foreach (var rec in Managers.table.m_tbl_EventDlg.Values)
        {
            string type = GetDialogType(rec.szType);
            if (curType != type)
            {
                StoreList(curType, list);
				curType = type;
				list = new List<Dialog>();					
            }

            DialogDataType datetype = GetDialogDataType(rec.szDataType);
            List<Dialog.Answer> listAnswers = null;
            if (datetype == DialogDataType.Question)
            {
                listAnswers = new List<Dialog.Answer>();
                string[] answers = rec.listAnswer.Split(new char[] { '|', '/' });
                string[] answerFuncs = rec.funcAnswer.Split(new char[] { '|', '/' });

                if (answers.Length == answerFuncs.Length)
                {
                    for (int i = 0; i < answers.Length; i++)
                    {
                        listAnswers.Add(new Dialog.Answer(answers[i], answerFuncs[i]));
                    }
                }
            }

            Dialog data = new Dialog(rec.wNpcID, datetype, rec.szText, rec.fDelay, rec.szAnimation, rec.szSound);
            if (listAnswers != null) data.answers = listAnswers;
            list.Add(data);
        }
        Managers.table.m_tbl_EventDlg.Clear();
        Managers.table.m_tbl_EventDlg = null;
        
        foreach (var rec in Managers.table.m_tbl_TutorialDlg.Values)
        {
            string type = GetDialogType(rec.szType);
            if (curType != type)
            {
                StoreList(curType, list);
				curType = type;
				list = new List<Dialog>();					
            }

            DialogDataType datetype = GetDialogDataType(rec.szDataType);
            List<Dialog.Answer> listAnswers = null;
            if (datetype == DialogDataType.Question)
            {
                listAnswers = new List<Dialog.Answer>();
                string[] answers = rec.listAnswer.Split(new char[] { '|', '/' });
                string[] answerFuncs = rec.funcAnswer.Split(new char[] { '|', '/' });

                if (answers.Length == answerFuncs.Length)
                {
                    for (int i = 0; i < answers.Length; i++)
                    {
                        listAnswers.Add(new Dialog.Answer(answers[i], answerFuncs[i]));
                    }
                }
            }

            // Tutorial records use the record's wID as the talker id, unlike the other tables.
            Dialog data = new Dialog(rec.wID, datetype, rec.szText, rec.fDelay, rec.szAnimation, rec.szSound);
            if (listAnswers != null) data.answers = listAnswers;
            list.Add(data);
        }
        Managers.table.m_tbl_TutorialDlg.Clear();
        Managers.table.m_tbl_TutorialDlg = null;

        foreach (var rec in Managers.table.m_tbl_BattleDlg.Values)
        {
            string type = GetDialogType(rec.szType);
            if (curType != type)
            {
                StoreList(curType, list);
				curType = type;
				list = new List<Dialog>();					
            }

            DialogDataType datetype = GetDialogDataType(rec.szDataType);
            List<Dialog.Answer> listAnswers = null;
            if (datetype == DialogDataType.Question)
            {
                listAnswers = new List<Dialog.Answer>();
                string[] answers = rec.listAnswer.Split(new char[] { '|', '/' });
                string[] answerFuncs = rec.funcAnswer.Split(new char[] { '|', '/' });

                if (answers.Length == answerFuncs.Length)
                {
                    for (int i = 0; i < answers.Length; i++)
                    {
                        listAnswers.Add(new Dialog.Answer(answers[i], answerFuncs[i]));
                    }
                }
            }

            Dialog data = new Dialog(rec.wNpcID, datetype, rec.szText, rec.fDelay, rec.szAnimation, rec.szSound);
            if (listAnswers != null) data.answers = listAnswers;
            list.Add(data);
        }
        Managers.table.m_tbl_BattleDlg.Clear();
        Managers.table.m_tbl_BattleDlg = null;
        
        foreach (var rec in Managers.table.m_tbl_PersonalDialog.Values)
        {
            string type = GetDialogType(rec.szType);
            if (curType != type)
            {
                StoreList(curType, list);
				curType = type;
				list = new List<Dialog>();					
            }

            DialogDataType datetype = GetDialogDataType(rec.szDataType);
            List<Dialog.Answer> listAnswers = null;
            if (datetype == DialogDataType.Question)
            {
                listAnswers = new List<Dialog.Answer>();
                string[] answers = rec.listAnswer.Split(new char[] { '|', '/' });
                string[] answerFuncs = rec.funcAnswer.Split(new char[] { '|', '/' });

                if (answers.Length == answerFuncs.Length)
                {
                    for (int i = 0; i < answers.Length; i++)
                    {
                        listAnswers.Add(new Dialog.Answer(answers[i], answerFuncs[i]));
                    }
                }
            }

            Dialog data = new Dialog(rec.wNpcID, datetype, rec.szText, rec.fDelay, rec.szAnimation, rec.szSound);
            if (listAnswers != null) data.answers = listAnswers;
            list.Add(data);
        }
        Managers.table.m_tbl_PersonalDialog.Clear();
        Managers.table.m_tbl_PersonalDialog = null;
        
		// The last group has no following type change to trigger its store, so it is stored here;
		// an empty final list is skipped.
		if(list.Count != 0)
		{
            StoreList(curType, list);
		}
	}

    /// <summary>
    /// Adds the list under a new key, or appends its items to the list already stored for that key.
    /// When the stored list is the same object, as with the initial "None" list, nothing is added,
    /// which avoids doubling its entries.
    /// </summary>
    private static void StoreList(string type, List<Dialog> list)
    {
        List<Dialog> stored;
        if (!listDialogs.TryGetValue(type, out stored))
            listDialogs.Add(type, list);
        else if (stored != list)
            stored.AddRange(list);
    }

    /// <summary>
    /// Returns the type text unchanged, so group keys are the raw szType values.
    /// </summary>
    public static string GetDialogType(string strType)        
    {
        return strType;
    }
    /// <summary>
    /// Enum.Parse matches names case-sensitively and throws on unknown or null text; any such
    /// failure is caught and treated as Speech.
    /// </summary>
    static private DialogDataType GetDialogDataType(string strType)
    {                                                                                                                           
        try
        {
            return (DialogDataType)Enum.Parse(typeof(DialogDataType), strType);
        }
        catch (Exception)
        {
            return DialogDataType.Speech;
        }
    }

    /// <summary>
    /// Compares each dialog's voice entries with the .ogg files found under the project's
    /// Resources/Data folder. It reads the file system at Application.dataPath.
    /// </summary>
    public static void CheckVoice()
    {
        var voicelist = new List<string>();
        var path = UnityEngine.Application.dataPath+"/Resources/Data";
        var di = new System.IO.DirectoryInfo(path);

        // The extension test lowercases the path, so ".OGG" files are also collected; only base
        // names without extension are kept.
        var files = System.IO.Directory.GetFiles(di.FullName, "*.*", System.IO.SearchOption.AllDirectories)
                .Where(s => s.ToLower().EndsWith(".ogg")).ToArray();

        foreach (var ff in files)
        {
            voicelist.Add(System.IO.Path.GetFileNameWithoutExtension(ff));
        }
        foreach (var key in listDialogs.Keys)
        {
            foreach (var dialog in listDialogs[key])
            {
                if (dialog.szVoice != null && dialog.szVoice != string.Empty)
                {
                    // A voice field may hold several entries separated by '|'. Only the last
                    // '/'-separated part of each entry is looked up, e.g. "npc/hello" is checked
                    // as "hello".
                    var voices = dialog.szVoice.Split('|');
                    foreach (var v in voices)
                    {
                        var vn = v.Split('/');
                        if (!(voicelist.IndexOf(vn[vn.Length - 1]) > -1))
                        {
                        }
                    }
                }
            }
        }
    }
}
