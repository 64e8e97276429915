/*
 * An on-screen button lists every loaded texture larger than 32 pixels in both dimensions, sorted
 * by area with the largest first. Each press writes a tab-separated width, height and name file to
 * the persistent data path, numbered sw0.txt, sw1.txt and so on.
 */
using UnityEngine; 
using System; 
using System.IO;
using System.Collections.Generic;
using System.Linq;
public class Boot_Prefab_PrintTexture : MonoBehaviour 
{ 
	public struct TextureInfo
	{
		public int width;
		public int height;
		public string name;
	}
	
	public static int NUM_PRINT = 0;
	
	void OnGUI( )
	{
		if(GUI.Button(new Rect(300,300,100,100),"Print\nTextures"))
		{
			PrintTextures();
		}
	}
	
	public void PrintTextures( ){
		Resources.UnloadUnusedAssets();
		List<TextureInfo> list= new List<TextureInfo>() ; 
		UnityEngine.Object[] allTex = Resources.FindObjectsOfTypeAll( typeof(Texture) ) ; 
		Texture tex = null; 
		foreach( UnityEngine.Object tempObj in allTex )
		{
			tex = (Texture)tempObj ; 
			// Both dimensions must exceed 32, so a 64x32 texture is left out.
			if( tex.width > 32 && tex.height > 32 )  // do not display small texture
			{
				list.Add( new TextureInfo()
				{
					width = tex.width, 
					height = tex.height, 
					name = tex.name
				} ) ; 
			}
		}
		//order the entry by width*height 
		var orderedList = from entry in list orderby (entry.width*entry.height) descending select entry;
		
		list = orderedList.ToList<TextureInfo>();
		// NUM_PRINT is static, so file numbers keep rising across instances until the process
		// restarts.
		StreamWriter writer = new StreamWriter(Application.persistentDataPath+"/sw"+NUM_PRINT+".txt");
		
		foreach(TextureInfo t in list)
		{
			writer.WriteLine(t.width + "\t" + t.height + "\t" + t.name);
		}
		writer.Close();
		NUM_PRINT++;
	}
} 
