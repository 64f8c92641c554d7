/*
 * Saves any serializable object into PlayerPrefs as Base64 text of binary-formatter output, and
 * reads it back under the same key. Deserialize returns default(T) when the key is absent. Its
 * binder accepts only the full name of T itself.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using UnityEngine;

public static class SerializeHelper {
	public static void Serialize<T>(string prefKey, T serializableObject)
	{
		MemoryStream stream = new MemoryStream();
		BinaryFormatter formatter = new BinaryFormatter();
		formatter.Serialize(stream, serializableObject);
		
		string data = Convert.ToBase64String(stream.ToArray());
		
		PlayerPrefs.SetString(prefKey, data);// save to preference file
	}
	
	public static T Deserialize<T>(string prefKey)
	{
		if(!PlayerPrefs.HasKey(prefKey))
			return default(T);
		
		BinaryFormatter formatter = new BinaryFormatter();
		// Only the saved class itself may be read back, whatever else the stored value names.
		formatter.Binder = new SavedTypeBinder(typeof(T));
		
		string data = PlayerPrefs.GetString(prefKey);
		
		MemoryStream stream = new MemoryStream(Convert.FromBase64String(data));
		return (T)formatter.Deserialize(stream);
	}

	/// <summary>
	/// Binds the saved class by its name, from whichever assembly saved it, and refuses every other
	/// type.
	/// </summary>
	private class SavedTypeBinder : SerializationBinder
	{
		private Type m_Type;

		public SavedTypeBinder(Type type)
		{
			m_Type = type;
		}

		/// <summary>
		/// Only the type name is compared, so data saved from another assembly still loads. Any
		/// other name the formatter asks to bind throws SerializationException, which fails the
		/// whole read.
		/// </summary>
		public override Type BindToType(string assemblyName, string typeName)
		{
			if (typeName != m_Type.FullName)
			{
				throw new SerializationException("Unexpected type in save data: " + typeName);
			}
			return m_Type;
		}
	}
}
