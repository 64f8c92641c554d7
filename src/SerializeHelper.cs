using System;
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
		
		string data = PlayerPrefs.GetString(prefKey);
		
		MemoryStream stream = new MemoryStream(Convert.FromBase64String(data));
		T returnObject = (T)formatter.Deserialize(stream);
		return returnObject;
	}
}
