// Stand-in for the Unity engine (UnityEngine): Instantiate. Copies a GameObject tree with its components' serialized
// fields as Unity does; references inside the tree point at the copies, references outside stay.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	static class Cloner
	{
		public static Object Clone(Object original)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is GameObject go) return CloneTree(go);
			if (original is Component c)
			{
				GameObject copy = CloneTree(c.gameObject);
				return copy.components[c.gameObject.components.IndexOf(c)];
			}
			return original.CloneAsset();
		}

		static GameObject CloneTree(GameObject original)
		{
			var map = new Dictionary<Object, Object>();
			GameObject root = Shell(original, map, null);
			foreach (var pair in map.ToArray())
				if (pair.Key is Component src) CopyFields(src, (Component)pair.Value, map);
			root.name = original.name + "(Clone)";
			root.transform.SetParent(null, false);
			MarkWorld(root.transform);
			EngineLoop.AddRoot(root);
			EngineLoop.Activate(root);
			return root;
		}

		static GameObject Shell(GameObject src, Dictionary<Object, Object> map, Transform parent)
		{
			var go = new GameObject(src.name, true) { layer = src.layer, tag = src.tag, selfActive = src.selfActive };
			map[src] = go;
			map[src.transform] = go.transform;
			Transform t = go.transform;
			t.localPosition = src.transform.localPosition;
			t.localRotation = src.transform.localRotation;
			t.localScale = src.transform.localScale;
			if (parent != null) { t.parentT = parent; parent.children.Add(t); }
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.owner = go;
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in src.transform.children) Shell(child.gameObject, map, t);
			return go;
		}

		static void MarkWorld(Transform t)
		{
			t.owner.isAsset = false;
			foreach (Transform c in t.children) MarkWorld(c);
		}

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in SerializedFields(src.GetType()))
			{
				object v = f.GetValue(src);
				if (Copyable(f.FieldType, v)) f.SetValue(dst, Remap(v, map));
			}
		}

		static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();
		internal static FieldInfo[] SerializedFields(Type type)
		{
			FieldInfo[] fields;
			if (s_fields.TryGetValue(type, out fields)) return fields;
			var list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized || f.IsDefined(typeof(CompilerGeneratedAttribute))) continue;
					if (f.IsPublic || f.IsDefined(typeof(SerializeField))) list.Add(f);
				}
			return s_fields[type] = list.ToArray();
		}

		static bool Copyable(Type type, object value)
		{
			if (typeof(Delegate).IsAssignableFrom(type)) return false;
			if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type)) return true;
			if (type.IsArray) return type.GetArrayRank() == 1 && Copyable(type.GetElementType(), null);
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Copyable(type.GetGenericArguments()[0], null);
			if (type.Namespace == "UnityEngine" && type.IsValueType) return true;
			return type.IsSerializable && !type.IsInterface && !type.IsAbstract && !typeof(IDictionary).IsAssignableFrom(type);
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			// A null field stays null in the copy; Unity's serializer does not keep null for a
			// serializable class of the game and gives the copy a new instance of it instead.
			if (v == null) return null;
			if (v is Object o) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			Type type = v.GetType();
			if (type.IsPrimitive || type.IsEnum || v is string || (type.Namespace == "UnityEngine" && type.IsValueType)) return v;
			if (v is Array a)
			{
				Array copy = Array.CreateInstance(type.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
				return copy;
			}
			if (v is IList list && type.IsGenericType)
			{
				var copy = (IList)Activator.CreateInstance(type);
				foreach (object e in list) copy.Add(Remap(e, map));
				return copy;
			}
			object obj = type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type) : RuntimeHelpers.GetUninitializedObject(type);
			CopyFields(v, obj, map);
			return obj;
		}
	}

	public partial class Object
	{
		internal virtual Object CloneAsset()
		{
			var copy = (Object)MemberwiseClone();
			copy.instanceId = ++s_nextId;
			copy.destroyed = false;
			return copy;
		}
	}
}
