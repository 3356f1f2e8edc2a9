// Plain stand-in for the Unity engine: what its serializer does for Instantiate (copy of the serialized
// fields, with references inside the copied tree pointed at the copies) and for new objects (no null
// strings, arrays, events or serializable classes in serialized fields).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
	internal static class Serialization
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<Type, List<FieldInfo>> cache = new Dictionary<Type, List<FieldInfo>>();

		/// <summary>The serialized fields of a type and its bases, up to the engine's own base classes.</summary>
		static List<FieldInfo> SerializedFields(Type type)
		{
			if (cache.TryGetValue(type, out List<FieldInfo> list))
				return list;
			list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields))
					if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializable(f.FieldType))
						list.Add(f);
			cache[type] = list;
			return list;
		}

		static bool IsSerializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t))
				return true;
			if (t.IsArray)
				return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && IsSerializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return IsSerializable(t.GetGenericArguments()[0]);
			if (t.IsValueType && t.Assembly == typeof(Object).Assembly)
				return true;
			return !t.IsAbstract && !t.IsInterface && !t.IsGenericType && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);
		}

		/// <summary>Gives null serialized strings, arrays, lists, events and serializable classes their empty values.</summary>
		internal static void Normalize(object target, int depth = 0)
		{
			if (depth > 7)
				return;
			foreach (FieldInfo f in SerializedFields(target.GetType())) {
				object v = f.GetValue(target);
				object n = NormalizeValue(v, f.FieldType, depth);
				if (!ReferenceEquals(v, n) || (n != null && f.FieldType.IsValueType))
					f.SetValue(target, n);
			}
		}

		static object NormalizeValue(object v, Type t, int depth)
		{
			if (typeof(Object).IsAssignableFrom(t) || t.IsPrimitive || t.IsEnum)
				return v;
			if (v == null) {
				if (t == typeof(string)) return "";
				if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
				return CreateInstance(t, depth);
			}
			if (v is Array a) {
				for (int i = 0; i < a.Length; i++)
					a.SetValue(NormalizeValue(a.GetValue(i), t.GetElementType(), depth + 1), i);
			} else if (v is IList l && t.IsGenericType) {
				for (int i = 0; i < l.Count; i++)
					l[i] = NormalizeValue(l[i], t.GetGenericArguments()[0], depth + 1);
			} else if (!(v is string) && !(v is UnityEventBase) && t.Assembly != typeof(Object).Assembly) {
				Normalize(v, depth + 1);
			}
			return v;
		}

		static object CreateInstance(Type t, int depth)
		{
			object o = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
			if (t.Assembly != typeof(Object).Assembly)
				Normalize(o, depth + 1);
			return o;
		}

		/// <summary>Copies a GameObject tree; references to objects inside the tree point at their copies.</summary>
		internal static GameObject CloneTree(GameObject source)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject root = Shell(source, null, map);
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component c && !(c is Transform))
					foreach (FieldInfo f in SerializedFields(c.GetType()))
						f.SetValue(pair.Value, Copy(f.GetValue(c), map, 0));
			return root;
		}

		static GameObject Shell(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name);
			go.activeSelfFlag = source.activeSelfFlag;
			go.tag = source.tag;
			go.layer = source.layer;
			map[source] = go;
			map[source.transform] = go.transform;
			if (parent != null)
				go.transform.SetParent(parent, false);
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
				if (!(c is Transform) && !c.destroyed) {
					Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
					go.Attach(copy);
					Engine.Track(copy);
					map[c] = copy;
				}
			foreach (Transform child in source.transform.children.ToArray())
				Shell(child.gameObject, go.transform, map);
			return go;
		}

		static object Copy(object v, Dictionary<Object, Object> map, int depth)
		{
			// Past depth 7 this stub hands back the original value, so the copy shares any deeper
			// nested objects with its source; Unity's serializer instead goes up to ten levels of
			// nesting.
			if (v == null || v is string || depth > 7)
				return v;
			if (v is Object o)
				return map.TryGetValue(o, out Object mapped) ? mapped : o;
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || (t.IsValueType && t.Assembly == typeof(Object).Assembly))
				return v;
			if (v is Array a) {
				Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
					copy.SetValue(Copy(a.GetValue(i), map, depth + 1), i);
				return copy;
			}
			if (v is IList l && t.IsGenericType) {
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object item in l)
					copy.Add(Copy(item, map, depth + 1));
				return copy;
			}
			if (v is UnityEventBase e)
				return e.Copy();
			object target = t.IsValueType ? v : CreateInstance(t, 8);
			foreach (FieldInfo f in SerializedFields(t))
				f.SetValue(target, Copy(f.GetValue(v), map, depth + 1));
			return target;
		}
	}
}
