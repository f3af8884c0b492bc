/*
 * Plays a short level-up effect that sounds on start and can spawn one or two combo prefabs chosen
 * by field name. It then travels along the forward axis with ever-growing speed. Once upTime drops
 * below 0.8 (after 0.4 s with the default 1.2), it fades, and it destroys itself when upTime runs
 * out.
 */
using UnityEngine;

public class LvlUP : MonoBehaviour {

	public SpriteRenderer art;
	private SpriteRenderer artC1;
	private SpriteRenderer artC2;

	public float upTime = 1.2f;
	public float speed = 1.0f;

	/// <summary>
	/// Alpha shared by art and both combo sprites; once fading starts, it drops by 0.8 per second.
	/// </summary>
	private float someAlpha = 1.0f;

	public GameObject XXB;
	public GameObject XXA;
	public GameObject YXX;
	public GameObject BBA;
	public GameObject XXY;
	public GameObject BXX;
	public GameObject XBB;
	public GameObject XBY;

	private GameObject nowCombo;
	private GameObject nowCombo2;

	// Use this for initialization
	void Start () {
		SoundManager.Instance.PlaySoundByName("snd_levelUp", this.transform.position);
	}
	
	/// <summary>
	/// Each name is resolved by reflection to one of the public GameObject fields below, so it must
	/// match a public field name exactly. The first prefab is spawned as a child, 2 units along
	/// local z.
	/// </summary>
	public void SetNewCombo(string someComboName, string someComboName2)
	{
		GameObject comboArt = (GameObject)this.GetType().GetField(someComboName).GetValue(this);
		nowCombo = Instantiate (comboArt, Vector3.zero, comboArt.transform.rotation, transform);
		nowCombo.transform.localPosition = new Vector3 (0.0f, 0.0f, 2.0f);

		artC1 = nowCombo.GetComponent<SpriteRenderer>();

		// When a second name is given, a second prefab is spawned and the pair is spread 2 units
		// left and right of centre.
		if (someComboName2 != string.Empty) {
			GameObject comboArt2 = (GameObject)this.GetType ().GetField (someComboName2).GetValue (this);
			nowCombo2 = Instantiate (comboArt2, Vector3.zero, comboArt2.transform.rotation, transform);
			nowCombo2.transform.localPosition = new Vector3 (0.0f, 0.0f, 2.0f);

			nowCombo.transform.localPosition += Vector3.left * 2;
			nowCombo2.transform.localPosition += Vector3.right * 2;

			artC2 = nowCombo2.GetComponent<SpriteRenderer> ();
		}
	}

	// Update is called once per frame
	void Update () {
		// Destroy takes effect at the end of the frame, so the rest of this Update still runs.
		upTime -= Time.deltaTime;

		if (upTime < 0f)
			Destroy (this.gameObject);

		transform.position += Vector3.forward * speed * Time.deltaTime;
		// Speed compounds by 3×deltaTime each frame, about 5% per frame at 60 fps.
		speed *= 1.0f+3 * Time.deltaTime;

		if (upTime < 0.8f) {
			someAlpha -= 0.8f * Time.deltaTime;
			art.color = new Color (1.0f, 1.0f, 1.0f, someAlpha);
			if (artC1 != null)
				artC1.color = new Color (1.0f, 1.0f, 1.0f, someAlpha);
			if (artC2 != null)
				artC2.color = new Color (1.0f, 1.0f, 1.0f, someAlpha);
		}
	}
}
