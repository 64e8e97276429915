/*
 * Copies an object graph by serialising it with BinaryFormatter into a memory stream, rewinding
 * the stream and deserialising a new instance; every type in the graph must be serialisable or
 * Serialize throws.
 */
using UnityEngine;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
public class UnsortedLib
{
	
	
	// Deep clone using serialization
	public static E DeepClone<E>(E source)
	{
		Watchdog.Log("DeepClone1");
		IFormatter iformat = new BinaryFormatter();
		Watchdog.Log("DeepClone2");
		
		Stream s = new MemoryStream();
		Watchdog.Log("DeepClone3");
		using (s)
		{
			Watchdog.Log("DeepClone4");
			iformat.Serialize(s, source);
			Watchdog.Log("DeepClone5");
			s.Seek(0, SeekOrigin.Begin);
			Watchdog.Log("DeepClone6");
			return (E)iformat.Deserialize(s);
			
		}
		
	}	
}
