using UnityEngine;

//The power field under an enemy that grows stronger as its HP falls (IncreaseAttackWhenLowHPEA): its particles and a
//field whose texture flows at speed and whose alpha pulses up to alpha every life seconds. mode 2 fades it out.
public class FieldAnimation : MonoBehaviour
{
	public static FieldAnimation instance;
	
	public ParticleSystem powerFiled_PS;
	public Renderer field_R;
	public Color level2Color = new Color(1, 0.2509804f, 0.2509804f, 1);
	public int mode;
	
	float _speed;
	float _alpha;
	float _life = 1;
	float _timePassed;
	
	void Awake()
	{
		instance = this;
		enabled = false;
	}
	
	void OnEnable()
	{
		mode = 1;
	}
	
	public void ChangeColor()
	{
		powerFiled_PS.startColor = level2Color;
		field_R.material.color = new Color(level2Color.r, level2Color.g, level2Color.b, field_R.material.color.a);
	}
	
	public void SetSpeedAndAlpha(float speed, float alpha, float rate, float life, float size)
	{
		_speed = speed;
		_alpha = alpha;
		_life = life;
		powerFiled_PS.emissionRate = rate;
		powerFiled_PS.startSize = size;
	}
	
	void Update()
	{
		Material m = field_R.material;
		m.mainTextureOffset = new Vector2(m.mainTextureOffset.x, m.mainTextureOffset.y + _speed * Time.deltaTime);
		_timePassed += Time.deltaTime;
		float a = mode == 2 ? m.color.a - Time.deltaTime : _alpha * Mathf.PingPong(_timePassed * 2 / _life, 1);
		m.color = new Color(m.color.r, m.color.g, m.color.b, Mathf.Max(a, 0));
		if (mode == 2 && a <= 0)
		{
			enabled = false;
		}
	}
}
