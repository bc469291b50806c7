// Stand-in for UnityEngine.AssetBundle (Unity itself cannot run here): a bundle is a folder with one
// file per asset. LoadAll makes one object of the asked type per file, named after the file without
// its extension, with the file's bytes in the type's first public byte[] field or property.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		private string _folder;

		internal AssetBundle(string folder)
		{
			_folder = folder;
			name = Path.GetFileName(folder);
		}

		public Object[] LoadAll(Type type)
		{
			List<Object> list = new List<Object>();
			if (_folder == null)
				return list.ToArray();
			string[] files = Directory.GetFiles(_folder);
			Array.Sort(files, StringComparer.Ordinal);
			for (int i = 0; i < files.Length; i++)
			{
				Object asset = (Object)Activator.CreateInstance(type, true);
				asset.name = Path.GetFileNameWithoutExtension(files[i]);
				SetBytes(asset, File.ReadAllBytes(files[i]));
				list.Add(asset);
			}
			return list.ToArray();
		}

		// The bundle can load no more. The game only unloads with false, which keeps what was loaded.
		public void Unload(bool unloadAllLoadedObjects)
		{
			_folder = null;
		}

		static void SetBytes(Object asset, byte[] content)
		{
			foreach (FieldInfo f in asset.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				if (f.FieldType == typeof(byte[]))
				{
					f.SetValue(asset, content);
					return;
				}
			}
			foreach (PropertyInfo p in asset.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				if (p.PropertyType == typeof(byte[]) && p.CanWrite)
				{
					p.SetValue(asset, content);
					return;
				}
			}
		}
	}
}
