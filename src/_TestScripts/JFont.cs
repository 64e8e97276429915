/*
 * Font asset for a strip of glyphs repeated in several rows of one texture, one row per centerY
 * entry. Init turns the pixel measurements into one JFontColor per row, holding each glyph's UV
 * quad and its running start x.
 */
using UnityEngine;

public class JFont : ScriptableObject {
	
	public Material text_Mat;
	//pixel
	public float[] widthInPixel;
	//using pixel!
	public float stringWidth;
	public float stringHeight;
	public float centerX;
	public float[] centerY;
	
	public string templateString="0123456789";
	
	[HideInInspector]
	public JFontColor[] jFontColor;
	
	public float textureHeight;
	public float textureWidth;
	
	public void Init(){
		jFontColor=new JFontColor[centerY.Length];
		for(int i=0;i<jFontColor.Length;i++){
			jFontColor[i]=new JFontColor();
			jFontColor[i].letterStartX=new float[widthInPixel.Length];
			jFontColor[i].uvArray=new V2Array[widthInPixel.Length-1];
			
			// widthInPixel holds glyph boundaries, so n entries give n-1 glyphs plus a closing
			// start value. Pixel y counts from the top, hence 1 - y / textureHeight: with a height
			// of 256, centerY 40 and stringHeight 32, the row spans v from 0.78125 to 0.90625.
			float currentX=(centerX-stringWidth/2)/textureWidth;
			for(int j=0;j<widthInPixel.Length-1;j++){
				jFontColor[i].letterStartX[j]=currentX;
				jFontColor[i].uvArray[j]=new V2Array();
				jFontColor[i].uvArray[j].x=new Vector2[]{
					new Vector2(widthInPixel[j]/textureWidth,1-(centerY[i]+stringHeight/2)/textureHeight),
					new Vector2(widthInPixel[j]/textureWidth,1-(centerY[i]-stringHeight/2)/textureHeight),
					new Vector2(widthInPixel[j+1]/textureWidth,1-(centerY[i]-stringHeight/2)/textureHeight),
					new Vector2(widthInPixel[j+1]/textureWidth,1-(centerY[i]+stringHeight/2)/textureHeight)};
				currentX+=(widthInPixel[j+1]-widthInPixel[j])/textureWidth;
			}
			jFontColor[i].letterStartX[widthInPixel.Length-1]=currentX;
		}
	}
}
