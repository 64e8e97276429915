/*
 * Draws a string as one quad per character, each cut from a fixed grid atlas. For each character,
 * createLetter instantiates the letter prefab, finds the character in templateString and turns its
 * index into a cell's UV rectangle for the Letter component. Letters are spaced one unit plus
 * letterSpacing apart. changeText destroys every letter object and rebuilds them, and
 * enableRenderer toggles every letter's renderer.
 */
using UnityEngine;

public class DisplayText_Briviria : MonoBehaviour {
	public string text;
	public string templateString="1234567890-=!@#$%^&*()_+,./;'\\<>?:\"|";
	public int templateStringWidth=6;
	public int templateStringHeight=6;
	public Texture texture;
	public Material text_Mat;
	public float letterSpacing;
	public bool continuousUpdate;
	public GameObject letter;
	
	private int lengthOfTemplateString;
	private int eachLetterWidth;
	private int eachLetterHeight;
	private Letter[] letters;
	
	private Transform myT;
	
	private float scaleX;
	private float scaleY;
	bool _enableRenderer;
	
	public bool enableRenderer{
		get{return _enableRenderer;}
		set{
			_enableRenderer=value;
			for(int i=0;i<letters.Length;i++){
				letters[i].renderer.enabled=value;
			}
		}
	}
	
	public void changeText(string text){
		this.text=text;
		for(int i=0;i<letters.Length;i++){
			Destroy(letters[i].gameObject);
		}
		createLetter();
	}
	public void changeText(){
		for(int i=0;i<letters.Length;i++){
			Destroy(letters[i].gameObject);
		}
		createLetter();
	}
	
	void Awake(){
		myT=transform;
		createLetter();
		// Letters are built at unit scale, and this parent scale then shrinks the whole text.
		transform.localScale=new Vector3(0.45f,0.5f,0.5f);
	}
	
	/// <summary>
	/// The object is unparented and set to unit scale while letters are built, so their positions
	/// and scales are worked out in plain world space; both are restored at the end. A character
	/// missing from templateString still gets an instantiated letter, which is never initialized or
	/// parented.
	/// </summary>
	private void createLetter(){
		Transform parent=myT.parent;
		myT.parent=null;
		Vector3 scale=myT.localScale;
		myT.localScale=new Vector3(1,1,1);
		letters=new Letter[text.Length];
		for(int i=0;i<text.Length;i++){
			GameObject g1=Instantiate(letter) as GameObject;
			letters[i]=g1.GetComponent<Letter>();
		}
		lengthOfTemplateString=templateStringWidth*templateStringHeight;
		eachLetterHeight=texture.height/templateStringHeight;
		eachLetterWidth=texture.width/templateStringWidth;
		for(int i=0;i<text.Length;i++){
			for(int j=0;j<templateString.Length;j++){
				if(text[i]==templateString[j]){
					// Letters step one unit per index plus letterSpacing: with a spacing of 0.2,
					// the third letter sits 2.4 to the right of the origin.
					Vector3 pos=new Vector3(myT.position.x+i*(1+letterSpacing),myT.position.y,myT.position.z);
					// The cell width is texture width / templateStringWidth. For a 96-pixel
					// texture and a width of 6, '8' at index 7 falls in column 1 and spans UV x
					// from 16/96 to 32/96. The uv corners run lower-left, upper-left, upper-right,
					// lower-right.
					int currentLetterColumnIndex=j%templateStringWidth;
					int currentLetterRowIndex=j/templateStringHeight;
					Vector2[] uv=new Vector2[4];
					uv[0]=new Vector2((float)eachLetterWidth*currentLetterColumnIndex/texture.width,(float)eachLetterHeight*currentLetterRowIndex/texture.height);
					uv[1]=new Vector2((float)eachLetterWidth*currentLetterColumnIndex/texture.width,eachLetterHeight*(currentLetterRowIndex+1f)/texture.height);
					uv[2]=new Vector2(eachLetterWidth*(currentLetterColumnIndex+1f)/texture.width,eachLetterHeight*(currentLetterRowIndex+1f)/texture.height);
					uv[3]=new Vector2(eachLetterWidth*(currentLetterColumnIndex+1f)/texture.width,(float)eachLetterHeight*currentLetterRowIndex/texture.height);
					
					letters[i].init(uv,pos,texture);
					letters[i].renderer.material=text_Mat;
					letters[i].transform.parent=transform;
					letters[i].transform.localScale=transform.localScale;
				}
			}
		}
		myT.localScale=scale;
		myT.parent=parent;
	}
}
