/*
 * Runs a card-draw machine screen. It plays the machine intro once, then lets a touch that starts
 * inside a screen box drag the card down by an offset, _now_pointy. The offset is clamped between
 * rest height and near the machine back, and the gears click every 60 units. Releasing low enough
 * plays DrawCard and, 1.5 s later, shows the card prompt. Releasing elsewhere springs the card
 * back. Glow textures scroll continuously, and the shadow alpha and gear angles follow the offset.
 */
using UnityEngine;
using System.Collections;

public class DrawCardEffect2 : MonoBehaviour
{
	public GameObject card_GO;
	public Transform card_T;
	public Renderer cardshawdow_R;
	public Renderer grow_R;
	public Renderer grow2_R;
	public GameObject machineback_GO;
	public Transform machineback_T;
	public GameObject machinetop_GO;
	public GameObject Effect_GO;
	public Transform[] Gear_T;
	public ParticleSystem Effect1_PS;
	public ParticleSystem Effect2_PS;
	public ParticleSystem Effect4_PS;
	public ParticleSystem eyeLight;
	public ParticleSystem headLight;
	
	private float _begin_pointy;
	private float _now_pointy;
	private float _card_positiony;
	private float _returnspeed;
	public float offset;
	public int rare;
	public float time = 0.5f;
	
	private float moveDistance = 75f;
	private float pasty;
	public float scaleX;
	public float scaleY;
	public Material growUp_Mat;
	public Material growDown_Mat;
	public bool readymachine;
	public bool tapCard;
	public bool drawcardefect;
	public bool drawcard;
	public bool getpositiony;
	public bool diamondDraw = true;

	private void Awake()
	{
		card_T = card_GO.transform;
		machineback_T = machineback_GO.transform;
	}
	
	// Update is called once per frame
	private void Update()
	{
		if(!Effect_GO.animation.isPlaying && drawcard == false)
		{
			// Runs once: starts the machine intro, resets the drag offset and texture scroll, and
			// shows the gears only for diamondDraw.
			if(readymachine == false)
			{
				Effect_GO.animation.Play("MixDrawCardMacchine");
				readymachine = true;
				_now_pointy = 0f;
				offset = -0.2f;
				for(int i = 0; i < Gear_T.Length; i++)
				{
					if(diamondDraw)
						Gear_T[i].renderer.enabled = true;
					else
						Gear_T[i].renderer.enabled = false;
				}
			}
			
			foreach (Touch touch in Input.touches)
			{
				if(touch.phase == TouchPhase.Began && readymachine && !Effect_GO.animation.isPlaying)
				{
					// A drag can start only while the card sits exactly at the rest height
					// captured through getpositiony.
					if(card_T.position.y == _card_positiony)
					{
						_begin_pointy = Input.mousePosition.y;
						moveDistance = 75f;
						pasty = 0;
						tapCard = false;
						// The grab area is x between 170 and 460 and y above 630, in reference
						// units scaled by scaleX and scaleY. With both at 2, that is x from 340 to
						// 920 and y above 1260.
						if(Input.mousePosition.x > 170 * scaleX)
						{
								if(Input.mousePosition.x < 460 * scaleX)
								{
									if(Input.mousePosition.y > 630 * scaleY)
									{
										tapCard = true;
									}
								}
						}
					}
				}

				if(tapCard)
				{
					if(touch.phase == TouchPhase.Moved)
					{
							// In a steady drag either way, this adds the size of the previous
							// frame's step to moveDistance: offsets -10, -20, -30 give now = 10. A
							// reversal subtracts instead.
							float now = pasty - _now_pointy;
							pasty = _now_pointy;
							_now_pointy = (Input.mousePosition.y - _begin_pointy) / scaleY;
							if(pasty - _now_pointy < 0)
							{
								now = -now;
							}
							
							moveDistance += now;
							// The card cannot rise above its rest height. Clamping here also stops
							// any spring-back.
							if(_now_pointy > 0)
							{
								_now_pointy = 0;
								_returnspeed = 0;
								cardshawdow_R.material.color = new Color(1,1,1,1);
							}
							else if(_now_pointy < -211 - _card_positiony + machineback_T.position.y)
							{
								_now_pointy = -210 - _card_positiony + machineback_T.position.y;
							}
							else if(moveDistance > 60 )
							{
								_GearAudio();
								moveDistance = 0;
							}
					}
				
				
				
					if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
					{
						if(Input.touchCount == 1 && readymachine)
						{
							// The release speed is a twentieth of the offset, so the spring-back
							// is linear over about 20 frames: an offset of -100 returns 5 units
							// per frame.
							_returnspeed = _now_pointy / 20;
							tapCard = false;
							// Releasing with the card more than 20 units below the machine back
							// draws the card instead of springing back.
							if (card_T.position.y < machineback_T.position.y - 20 && !drawcard) 
							{
							Effect_GO.animation.Play("DrawCard");
							drawcard = true;
							_returnspeed = 0;
							_now_pointy = 0;
							pasty = 0;
							if(Game.tutorialMode)
								DrawCard_FriendDraw_View.KillFinger();
							StartCoroutine(_PlayDrawCardAnimation(1.85f));
							}
						}
					}
				}
				
			}
			
		}
		
		if(_card_positiony != card_T.position.y && _returnspeed != 0 && tapCard == false)
		{
			_now_pointy -= _returnspeed;
			card_T.position = new Vector3(
					card_T.position.x,
					_card_positiony + _now_pointy,
					card_T.position.z);
			// moveDistance goes negative while the card returns from below, hence the two-sided
			// check for the gear click.
			moveDistance += _returnspeed;
			if(moveDistance > 60 || moveDistance < -60 )
			{
				_GearAudio();
				moveDistance = 0;
			}
		}
		
		if(getpositiony)
		{
			// Setting getpositiony snapshots the rest height. Until then it is 0, and the grab
			// check compares against 0.
			_card_positiony = card_T.position.y;
			getpositiony = false;			
		}
		
		if(readymachine)
		{
			time += Time.deltaTime;
			// offset wraps at 2.5, a 12.5 s cycle. It starts at -0.2, so the up glow scrolls from
			// 0 after 1 s until offset 1, and the down glow scrolls offset-1 from -0.05 to 0.98.
			offset += Time.deltaTime / 5;
			if(offset > 2.5f)
			{
				offset = 0;
			}
			
			if(offset < 1f)
			{
				growUp_Mat.SetTextureOffset("_MainTex" , new Vector2(0f , offset));

			}
			if(offset > 0.95f && offset < 1.98)
			{
				growDown_Mat.SetTextureOffset("_MainTex" , new Vector2(0f , offset-1));
			}
			
			if(!Effect_GO.animation.isPlaying)
			{
				card_T.position = new Vector3(
					card_T.position.x,
					_card_positiony + _now_pointy,
					card_T.position.z);
				if (drawcard){
					cardshawdow_R.enabled = false;
				}else{
					// Shadow alpha is 1 down to -200 and falls linearly to 0.8 at -300 (-250 gives
					// 0.9). Below that it keeps changing from 0.8, scaled by the machine back's
					// distance term. Exactly -200 leaves the colour as it was.
					if(_now_pointy < 0)
					{
						if(_now_pointy > -300)
						{
							if(_now_pointy > -200)
								cardshawdow_R.material.color = new Color(1f,1f,1f,1f);
							else if(_now_pointy < -200)
								cardshawdow_R.material.color = new Color(1f,1f,1f,1f - ((_now_pointy + 200f) / -100f) * 0.2f);
						}
						else
						{
							cardshawdow_R.material.color = new Color(1f,1f,1f,1f - (0.2f + ((_now_pointy + 300) / (-_card_positiony + machineback_T.position.y + 200)) * 0.8f));
						}
					}
				}
				// Gears turn one degree per unit of offset, with indices 3, 4 and 6 turning the
				// opposite way, so Gear_T needs seven entries for a diamond draw.
				if(diamondDraw)
				{
					Gear_T[0].eulerAngles = new Vector3(0, 0, 
					                                                   - _now_pointy + 180);
					Gear_T[1].eulerAngles= new Vector3(0, 0, 
					                                                   - _now_pointy + 180 );
					Gear_T[2].eulerAngles = new Vector3(0, 0, 
					                                                    - _now_pointy + 180 );
					Gear_T[3].eulerAngles = new Vector3(0, 0, 
					                                                    _now_pointy + 180);
					Gear_T[4].eulerAngles = new Vector3(0, 0, 
					                                                    _now_pointy + 180);
					Gear_T[5].eulerAngles = new Vector3(0, 0, 
					                                                     - _now_pointy + 180);
					Gear_T[6].eulerAngles = new Vector3(0, 0, 
					                                                     _now_pointy + 180);
				}
			}
		}
		
	}
	
	private IEnumerator _PlayDrawCardAnimation(float duration)
	{
		yield return new WaitForSeconds(1.5f);
		// Rarity above 3 shows the new-card prompt. Both prompts switch to afterLuckyDrawView when
		// closed.
		if (rare > 3){
			CardInfo_View.Prompt(
				Game.runtimeData.lastLuckyDrawCard,
				()=>{
					ViewController.SwitchView(Game.runtimeData.afterLuckyDrawView);
				},
				CardInfo_View.PromptType.NEWCARD);
		}else{
			CardInfo_View.Prompt(
				Game.runtimeData.lastLuckyDrawCard,
				()=>{
					ViewController.SwitchView(Game.runtimeData.afterLuckyDrawView);
					},
				CardInfo_View.PromptType.NORMAL);
		}
	}
	
	public void PlayEffect()
	{
		// The extra particle system is skipped on low-end devices; ParticleSystemAndPromptCard
		// stops all three regardless.
		if ( !Native.SystemInformation.IsLowEndDevice ) {
			Effect4_PS.Play ();//DrawCard2
		}
		Effect1_PS.Play();//Ball
		Effect2_PS.Play();//Lighting
		
	}

	public void FlashAudio()
	{
		AudioController.PlayAudio(AudioList.AudioId.LUCKYDRAW_BLINK);
	}
	
	public void ParticleSystemAndPromptCard()
	{
		Effect1_PS.Stop();
		Effect2_PS.Stop();
		Effect4_PS.Stop();
	}
	
	public void MenuLayerBack()
	{
		// Same rarity split as the prompt: only rarity below 4 plays the normal sound and fades
		// the music back in.
		if(rare <4)
		{
			AudioController.PlayAudio(AudioList.AudioId.LUCKYDRAW_MONSTER_NORMAL);
			AudioController.MusicFadeIn();
		}
		MenuLayer.WalkInUI();
		MenuLayer.EnableMenuBackground();
		// Disabling the component stops Update, so no further drags are read.
		enabled = false;
		
		ViewController.SwitchView(ViewIndex.EMPTY_VIEW);

	}
	
	
	private void _GearAudio()
	{
		AudioController.PlayAudio(AudioList.AudioId.LUCKYDRAW_WHEEL);
	}
	
	public IEnumerator EyeLightEffect()
	{
		// Waits 2 / 0.75, about 2.67 s, before lighting the eyes and head.
		yield return new WaitForSeconds(2f / 0.75f);
		eyeLight.Play();
		headLight.Play();
	}
}
