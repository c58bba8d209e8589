// Stand-in for UnityScript's runtime: its Array, as the converted scripts use it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityScript.Lang
{
	public class Array
	{
		List<object> items = new List<object>();

		public Array(IEnumerable items)
		{
			foreach (object item in items)
				this.items.Add(item);
		}

		public System.Array ToBuiltin(Type type)
		{
			System.Array builtin = System.Array.CreateInstance(type, items.Count);
			for (int i = 0; i < items.Count; i++)
				builtin.SetValue(items[i], i);
			return builtin;
		}
	}
}
