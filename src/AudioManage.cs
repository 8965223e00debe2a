/*
 * Plays background music, one-shot effects and voice lines for a card game from a single
 * persistent object, and loads sprites from URLs into UI images through a shared cache. Getsinle
 * creates that object on first use with a listener and the background AudioSource. The static
 * volume and shortcut fields gate and scale every sound, and Mute, BackAudio and Back save and
 * restore them around recorded clips. playSound turns a card type and the first card's value into
 * numeric ids, which SetAudio maps to Resources paths. The image half keeps one WWWImage per URL,
 * so a finished download fills every Image registered for that URL.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;
using System.Collections.Generic;

public class AudioManage : MonoBehaviour {
	/// <summary>
	/// Assigned both by Awake and by Getsinle; the other members reach the shared instance through
	/// it.
	/// </summary>
	static AudioManage single;
	/// <summary>
	/// Volumes saved by Mute and written back by BackAudio or Back.
	/// </summary>
	private float tempValume1;
	private float tempValume2;
	/// <summary>
	/// Only Getsinle assigns this, so the music and volume methods depend on Getsinle having
	/// created the object.
	/// </summary>
	static AudioSource soursceBackground;

	/// <summary>
	/// isShortcut1 gates background music for non-zero ids. isShortcut2 gates SetTalkAudio,
	/// SetAudio, playSound and randomPlaySound. The button clicks and SetRecordAudio ignore both.
	/// </summary>
	public static bool isShortcut1 = true;
	public static bool isShortcut2 = true;

	/// <summary>
	/// audioVolume1 scales the background source and audioVolume2 scales the one-shots. Mute sets
	/// both to 0 until they are restored.
	/// </summary>
	public static float audioVolume1 = 1f;
	public static float audioVolume2 = 1f;
	/// <summary>
	/// Guards the saved volumes: without it, a second Mute would overwrite tempValume1 and
	/// tempValume2 with the zeros from the first.
	/// </summary>
	bool mMute=false;
	private AudioManage(){
	}


	public static Dictionary<string,WWWImage> wwwSpriteImage = new Dictionary<string, WWWImage>();

	/// <summary>
	/// The first call builds an "AudioOb" object with this component, an AudioListener and the
	/// background AudioSource. Later calls return the same instance.
	/// </summary>
	public static AudioManage Getsinle(){
		if(single==null){
			GameObject temp=new GameObject("AudioOb");
			single=temp.AddComponent<AudioManage>();
			temp.AddComponent<AudioListener>();
			soursceBackground=temp.AddComponent<AudioSource>();
		}
		return single;
	}
	void Awake(){
		single=this;
	}
	/// <summary>
	/// Takes effect at once on the playing background source and is persisted through
	/// FileIO.SaveVolume.
	/// </summary>
	public void SetVolume1(float volume){
		audioVolume1 = volume;
		soursceBackground.volume = audioVolume1;
		FileIO.SaveVolume ();
	}

	/// <summary>
	/// Only sounds created after this call use the new value, because each one-shot reads
	/// audioVolume2 when it is created.
	/// </summary>
	public void SetVolume2(float volume){
		audioVolume2 = volume;
		FileIO.SaveVolume ();
	}
	/// <summary>
	/// Example: with volumes 0.8 and 0.5, both are saved and all three volumes become 0. Calling
	/// again while muted changes nothing.
	/// </summary>
	public void Mute ()
	{
		Debug.Log("a");
		if(mMute)return;
		Debug.Log("b");
		mMute=true;
		tempValume1=audioVolume1;
		tempValume2=audioVolume2;
		// The chain assigns right to left: the source volume is set first, then audioVolume1, then
		// audioVolume2.
		audioVolume2=audioVolume1=soursceBackground.volume = 0f;
	}

	/// <summary>
	/// Does nothing unless Mute ran first, so a stray call cannot replace the current volumes with
	/// stale saved ones.
	/// </summary>
	public void BackAudio ()
	{
		Debug.Log("c");
		if(!mMute)return;
		Debug.Log("d");
		soursceBackground.volume=audioVolume1=tempValume1;
		audioVolume2=tempValume2;
		mMute=false;
	}

	/// <summary>
	/// Waits, then restores the volumes the same way BackAudio does. If BackAudio already unmuted,
	/// mMute is false and only the logs run.
	/// </summary>
	IEnumerator Back (float time)
	{
		Debug.Log("e");
		yield return new WaitForSeconds (time);
		Debug.Log("f");
		if (mMute) {
			Debug.Log("g");

			soursceBackground.volume = audioVolume1 = tempValume1;
			audioVolume2 = tempValume2;
			mMute=false;
		}
		Debug.Log ("等待！~！！！结束 "+tempValume1+"  "+audioVolume1);
		Debug.Log ("等待！~！！11！结束 "+audioVolume2+"  "+audioVolume1);
	}





	/// <summary>
	/// Id 0 stops the music, even while isShortcut1 is off. Otherwise it plays only while isShortcut1
	/// is set: ids 1 and 2 select a looping
	/// track. Any other id leaves the path as "Audio/" and loads that.
	/// </summary>
	public void SetBackGroundAudio(int audioID){
		if(!isShortcut1 && audioID != 0)return;
		string audioPath="Audio/";
		switch (audioID) {
		case 0:
			soursceBackground.Stop ();
			return ;
		case 1:
			audioPath+="BackAudio1";
			break;
		case 2:
			audioPath+="lord_play_bg1";
			break;
		default:
			break;
		}
		soursceBackground.clip = (AudioClip) Resources.Load (audioPath);
		// Every track loops, and each track change reapplies audioVolume1, so a muted state
		// carries over to the new track.
		soursceBackground.loop = true;
		soursceBackground.volume=audioVolume1;
		soursceBackground.Play ();
	}
		
	/// <summary>
	/// Forwards to SetButtonStrClick, so both give the same click sound.
	/// </summary>
	public void SetButtonClick(){
		SetButtonStrClick ();
	}
	/// <summary>
	/// Each click gets its own child source, so rapid clicks overlap. Destroying the object after 2
	/// s cuts off any clip that is longer than that.
	/// </summary>
	public void SetButtonStrClick(){
		string audioPath = "Audio/clickbutton";
		GameObject temp=new GameObject();
		temp.transform.SetParent (this.transform);
		temp.transform.localPosition = Vector3.zero;
		AudioSource tempSource = temp.AddComponent<AudioSource> ();
		tempSource.clip = (AudioClip) Resources.Load (audioPath);
		tempSource.volume = audioVolume2;
		tempSource.Play ();
		GameObject.DestroyObject (temp, 2f);
	}
	/// <summary>
	/// Same pattern as the click, with a different clip and the same 2 s lifetime.
	/// </summary>
	public void SetButtonAddClick(){
		string audioPath = "Audio/ready";
		GameObject temp=new GameObject();
		temp.transform.SetParent (this.transform);
		temp.transform.localPosition = Vector3.zero;
		AudioSource tempSource = temp.AddComponent<AudioSource> ();
		tempSource.clip = (AudioClip) Resources.Load (audioPath);
		tempSource.volume = audioVolume2;
		tempSource.Play ();
		GameObject.DestroyObject (temp, 2f);
	}
	/// <summary>
	/// Example: id 3 with man true loads "Audio/fix_msg_3_m". The source is destroyed after time
	/// seconds, 5 by default.
	/// </summary>
	public void SetTalkAudio(int id,bool man,float time=5f ){
		if(!isShortcut2)return;
		string audioPath="Audio/fix_msg_";
		audioPath+=id;
		if(man)audioPath+="_m";
		GameObject temp=new GameObject();
		temp.transform.SetParent (this.transform);
		temp.transform.localPosition = Vector3.zero;
		AudioSource tempSource = temp.AddComponent<AudioSource> ();
		tempSource.clip = (AudioClip) Resources.Load (audioPath);
		tempSource.volume = audioVolume2;
		tempSource.Play ();
		GameObject.DestroyObject (temp, time);
	}
	/// <summary>
	/// Mutes the game, plays the raw samples at full volume regardless of settings, then restores.
	/// For a 3 s clip, the talk indicator and the unmute fire at 3.5 s, and the object and its clip
	/// are destroyed at 4 s. lengthSamples counts samples per channel. stream is not used.
	/// </summary>
	public void SetRecordAudio(float[] data, int lengthSamples, int channels, int frequency, bool stream,int pos){
		// Muting first zeroes audioVolume2 as well as the music, so one-shots started while the
		// clip plays are silent. The clip itself is forced to full volume.
		Mute ();
		Debug.Log (lengthSamples);
		GameObject temp=new GameObject();
		temp.transform.SetParent (this.transform);
		temp.transform.localPosition = Vector3.zero;
		AudioSource tempSource = temp.AddComponent<AudioSource> ();
		// clip.length is lengthSamples divided by frequency; for example, 24000 samples at 8000 Hz
		// gives 3 s. For more than one channel, data holds the samples interleaved.
		AudioClip clip = AudioClip.Create("newClip", lengthSamples, channels, frequency, false);
		clip.SetData (data,0);
		tempSource.clip = clip;
		tempSource.volume = 1f;
		tempSource.Play ();
		GameObject.DestroyObject (temp, clip.length+1);
		GameObject.DestroyObject (clip, clip.length+1);
		// Uses the same length plus 0.5 s as Back, so the talk indicator and the unmute end
		// together.
		UI_PlayGame.GetSingle().Talk_Audio(pos,clip.length+0.5f);
		StartCoroutine (Back(clip.length+0.5f));
	}

	/// <summary>
	/// Maps an id to a clip name under "Audio/". Ids 0–61 are the plain set, 62–111 the "_m" set
	/// and 112 upward miscellaneous sounds. An id without a case leaves the path as "Audio/". Each
	/// sound gets a child source destroyed after time seconds.
	/// </summary>
	public void SetAudio(int id,float time = 5f)
	{	
		if(!isShortcut2)return;
		string audioPath="Audio/";
		switch (id) {
		case 2:
			audioPath+="lord_play_bg1";
			break;
		case 3:
			audioPath+="lord_s_shuff_card";
			break;
		case 4:
			audioPath+="lordhl_v_rob";
			break;
		case 0:
			audioPath+="lordhl_v_call_lord";
			break;
		case 5:
			audioPath+="lordhl_v_no_call";
			break;
		case 6:
			audioPath+="lordhl_v_no_rob";
			break;
		case 7:
			audioPath+="lord_v_1card_3";//童声
			break;
		case 8:
			audioPath+="lord_v_1card_4";
			break;
		case 9:
			audioPath+="lord_v_1card_5";
			break;
		case 10:
			audioPath+="lord_v_1card_6";
			break;
		case 11:
			audioPath+="lord_v_1card_7";
			break;
		case 12:
			audioPath+="lord_v_1card_8";
			break;
		case 13:
			audioPath+="lord_v_1card_9";
			break;
		case 14:
			audioPath+="lord_v_1card_10";
			break;
		case 15:
			audioPath+="lord_v_1card_j";
			break;
		case 16:
			audioPath+="lord_v_1card_q";
			break;
		case 17:
			audioPath+="lord_v_1card_k";
			break;
		case 18:
			audioPath+="lord_v_1card_a";
			break;
		case 19:
			audioPath+="lord_v_1card_2";
			break;
		case 20:
			audioPath+="lord_v_1card_small_joker";
			break;
		case 21:
			audioPath+="lord_v_1card_big_joker";
			break;
		case 22:
			audioPath+="lord_v_2card_3";
			break;
		case 23:
			audioPath+="lord_v_2card_4";
			break;
		case 24:
			audioPath+="lord_v_2card_5";
			break;
		case 25:
			audioPath+="lord_v_2card_6";
			break;
		case 26:
			audioPath+="lord_v_2card_7";
			break;
		case 27:
			audioPath+="lord_v_2card_8";
			break;
		case 28:
			audioPath+="lord_v_2card_9";
			break;
		case 29:
			audioPath+="lord_v_2card_10";
			break;
		case 30:
			audioPath+="lord_v_2card_j";
			break;
		case 31:
			audioPath+="lord_v_2card_q";
			break;
		case 32:
			audioPath+="lord_v_2card_k";
			break;
		case 33:
			audioPath+="lord_v_2card_a";
			break;
		case 34:
			audioPath+="lord_v_2card_2";
			break;
		case 35:
			audioPath+="lord_v_3with1";
			break;
		case 36:
			audioPath+="lord_v_3with2";
			break;
		case 37:
			audioPath+="lord_v_chainpairs";
			break;
		case 38:
			audioPath+="lord_v_straight";
			break;
		case 39:
			audioPath+="lord_v_plane_1";
			break;
		case 40:
			audioPath+="lord_v_plane_2";
			break;
		case 41:
			audioPath+="lord_v_rocket";
			break;
		case 42:
			audioPath+="lord_s_bomb";
			break;
		case 43:
			audioPath+="lord_v_pass_1";
			break;
		case 44:
			audioPath+="lord_v_pass_2";
			break;
		case 45:
			audioPath+="lord_v_pass_3";
			break;
		case 46:
			audioPath+="lord_gamewin";
			break;
		case 47:
			audioPath+="lord_gamelose";
			break;
		case 48:
			audioPath+="lord_s_discard";
			break;
		case 49:
			audioPath+="lord_s_time";
			break;
		case 50:
			audioPath+="lord_v_remain1";
			break;
		case 51:
			audioPath+="lord_v_remain2";
			break;
		case 52:
			audioPath+="lord_v_discard_1";
			break;
		case 53:
			audioPath+="lord_v_discard_2";
			break;
		case 54:
			audioPath+="lord_v_discard_3";
			break;
		case 55:
			audioPath+="lord_v_bomb_1";
			break;
		case 56:
			audioPath+="lord_v_bomb_2";
			break;
		case 57:
			audioPath+="lord_s_rocket";
			break;
		case 58:
			audioPath+="lord_s_plane";
			break;
		case 59:
			audioPath+="lord_v_3with";
			break;
		case 60:
			audioPath+="lord_v_4with1";
			break;
		case 61:
			audioPath+="lord_v_4with2";
			break;
			
		// Most of these mirror an earlier id; singles and pairs are offset by 59, for example 66
		// against 7. playSound picks them when sex is 1.
		case 62:
			audioPath+="lordhl_v_rob_m";//男声
			break;
		case 63:
			audioPath+="lordhl_v_call_lord_m";
			break;
		case 64:
			audioPath+="lordhl_v_no_call_m";
			break;
		case 65:
			audioPath+="lordhl_v_no_rob_m";
			break;
		case 66:
			audioPath+="lord_v_1card_3_m";
			break;
		case 67:
			audioPath+="lord_v_1card_4_m";
			break;
		case 68:
			audioPath+="lord_v_1card_5_m";
			break;
		case 69:
			audioPath+="lord_v_1card_6_m";
			break;
		case 70:
			audioPath+="lord_v_1card_7_m";
			break;
		case 71:
			audioPath+="lord_v_1card_8_m";
			break;
		case 72:
			audioPath+="lord_v_1card_9_m";
			break;
		case 73:
			audioPath+="lord_v_1card_10_m";
			break;
		case 74:
			audioPath+="lord_v_1card_j_m";
			break;
		case 75:
			audioPath+="lord_v_1card_q_m";
			break;
		case 76:
			audioPath+="lord_v_1card_k_m";
			break;
		case 77:
			audioPath+="lord_v_1card_a_m";
			break;
		case 78:
			audioPath+="lord_v_1card_2_m";
			break;
		case 79:
			audioPath+="lord_v_1card_small_joker_m";
			break;
		case 80:
			audioPath+="lord_v_1card_big_joker_m";
			break;
		case 81:
			audioPath+="lord_v_2card_3_m";
			break;
		case 82:
			audioPath+="lord_v_2card_4_m";
			break;
		case 83:
			audioPath+="lord_v_2card_5_m";
			break;
		case 84:
			audioPath+="lord_v_2card_6_m";
			break;
		case 85:
			audioPath+="lord_v_2card_7_m";
			break;
		case 86:
			audioPath+="lord_v_2card_8_m";
			break;
		case 87:
			audioPath+="lord_v_2card_9_m";
			break;
		case 88:
			audioPath+="lord_v_2card_10_m";
			break;
		case 89:
			audioPath+="lord_v_2card_j_m";
			break;
		case 90:
			audioPath+="lord_v_2card_q_m";
			break;
		case 91:
			audioPath+="lord_v_2card_k_m";
			break;
		case 92:
			audioPath+="lord_v_2card_a_m";
			break;
		case 93:
			audioPath+="lord_v_2card_2_m";
			break;
		case 94:
			audioPath+="lord_v_3with1_m";
			break;
		case 95:
			audioPath+="lord_v_3with2_m";
			break;
		case 96:
			audioPath+="lord_v_chainpairs_m";
			break;
		case 97:
			audioPath+="lord_v_straight_m";
			break;
		case 98:
			audioPath+="lord_v_plane_1_m";
			break;
		case 99:
			audioPath+="lord_v_rocket_m";
			break;
		case 100:
			audioPath+="lord_v_pass_1_m";
			break;
		case 101:
			audioPath+="lord_v_pass_2_m";
			break;
		case 102:
			audioPath+="lord_v_pass_3_m";
			break;

		case 103:
			audioPath+="lord_v_remain1_m";
			break;
		case 104:
			audioPath+="lord_v_remain2_m";
			break;
		case 105:
			audioPath+="lord_v_discard_1_m";
			break;
		case 106:
			audioPath+="lord_v_discard_2_m";
			break;
		case 107:
			audioPath+="lord_v_discard_3_m";
			break;
		case 108:
			audioPath+="lord_v_bomb_1_m";
			break;

		case 109:
			audioPath+="lord_v_3with_m";
			break;	
		case 110:
			audioPath+="lord_v_4with1_m";
			break;
		case 111:
			audioPath+="lord_v_4with2_m";
			break;
		case 112:
			audioPath+="adduser";
			break;
		case 113:
			audioPath+="deluser";
			break;
		case 115:
			audioPath+="shunzi";
			break;
		case 200:
			audioPath+="audio_card";
			break;
		case 201:
			audioPath+="hllord_s_shuff_card";
			break;
		}
		GameObject temp=new GameObject();
		temp.transform.SetParent (this.transform);
		temp.transform.localPosition = Vector3.zero;
		AudioSource tempSource = temp.AddComponent<AudioSource> ();
		tempSource.clip = (AudioClip) Resources.Load (audioPath);
		tempSource.volume = audioVolume2;
		tempSource.Play ();
		GameObject.DestroyObject (temp, time);
	}
	/// <summary>
	/// Plays the voice for a played hand and logs a label for its type. Singles and pairs read the
	/// value of the first card. Combination types play a random discard voice when isCompareCard is
	/// false and a voice specific to the type when it is true. CardType.c0 plays nothing and only
	/// sets the label.
	/// </summary>
	public void playSound (CardType cardType, int[] playCards, bool isCompareCard,byte sex)
	{	
		if(!isShortcut2)return ;
		string value = string.Empty;
		if (cardType == CardType.c0) {
			value = "不能出";
		} else if (cardType == CardType.c1) {
			// playCards must hold at least one index that is valid in PlayCardDataManage.card.
			// Example: a c3 card with sex 1 plays id 66 ("lord_v_1card_3_m"); any other sex plays
			// id 7.
			switch (PlayCardDataManage.card [playCards [0]].type) {
			case (byte)CardValue.c3:
				if (sex == 1) {
					SetAudio (66, 5f);
				} else {
					SetAudio (7, 5f);
				}
				break;
			case (byte)CardValue.c4:
				if (sex == 1) {
					SetAudio (67, 5f);
				} else {
					SetAudio (8, 5f);
				}
				break;
			case (byte)CardValue.c5:
				if (sex == 1) {
					SetAudio (68, 5f);
				} else {
					SetAudio (9, 5f);
				}
				break;
			case (byte)CardValue.c6:
				if (sex == 1) {
					SetAudio (69, 5f);
				} else {
					SetAudio (10, 5f);
				}
				break;
			case (byte)CardValue.c7:
				if (sex == 1) {
					SetAudio (70, 5f);
				} else {
					SetAudio (11, 5f);
				}
				break;
			case (byte)CardValue.c8:
				if (sex == 1) {
					SetAudio (71, 5f);
				} else {
					SetAudio (12, 5f);
				}
				break;
			case (byte)CardValue.c9:
				if (sex == 1) {
					SetAudio (72, 5f);
				} else {
					SetAudio (13, 5f);
				}
				break;
			case (byte)CardValue.c10:
				if (sex == 1) {
					SetAudio (73, 5f);
				} else {
					SetAudio (14, 5f);
				}
				break;
			case (byte)CardValue.c11:
				if (sex == 1) {
					SetAudio (74, 5f);
				} else {
					SetAudio (15, 5f);
				}
				break;
			case (byte)CardValue.c12:
				if (sex == 1) {
					SetAudio (75, 5f);
				} else {
					SetAudio (16, 5f);
				}
				break;
			case (byte)CardValue.c13:
				if (sex == 1) {
					SetAudio (76, 5f);
				} else {
					SetAudio (17, 5f);
				}
				break;
			case (byte)CardValue.c14:
				if (sex == 1) {
					SetAudio (77, 5f);
				} else {
					SetAudio (18, 5f);
				}
				break;
			case (byte)CardValue.c15:
				if (sex == 1) {
					SetAudio (78, 5f);
				} else {
					SetAudio (19, 5f);
				}
				break;
			case (byte)CardValue.c16:
				if (sex == 1) {
					SetAudio (79, 5f);
				} else {
					SetAudio (20, 5f);
				}
				break;
			case (byte)CardValue.c17:
				if (sex == 1) {
					SetAudio (80, 5f);
				} else {
					SetAudio (21, 5f);
				}
				break;

			default:
				break;
			}
			value = "单张---";
		} else if (cardType == CardType.c2) {
			// Pairs cover c3 to c15 only. Other values fall to default and play no voice.
			switch (PlayCardDataManage.card [playCards [0]].type) {
			case (byte)CardValue.c3:
				if (sex == 1) {
					SetAudio (81, 5f);
				} else {
					SetAudio (22, 5f);
				}
				break;
			case (byte)CardValue.c4:
				if (sex == 1) {
					SetAudio (82, 5f);
				} else {
					SetAudio (23, 5f);
				}
				break;
			case (byte)CardValue.c5:
				if (sex == 1) {
					SetAudio (83, 5f);
				} else {
					SetAudio (24, 5f);
				}
				break;
			case (byte)CardValue.c6:
				if (sex == 1) {
					SetAudio (84, 5f);
				} else {
					SetAudio (25, 5f);
				}
				break;
			case (byte)CardValue.c7:
				if (sex == 1) {
					SetAudio (85, 5f);
				} else {
					SetAudio (26, 5f);
				}
				break;
			case (byte)CardValue.c8:
				if (sex == 1) {
					SetAudio (86, 5f);
				} else {
					SetAudio (27, 5f);
				}
				break;
			case (byte)CardValue.c9:
				if (sex == 1) {
					SetAudio (87, 5f);
				} else {
					SetAudio (28, 5f);
				}
				break;
			case (byte)CardValue.c10:
				if (sex == 1) {
					SetAudio (88, 5f);
				} else {
					SetAudio (29, 5f);
				}
				break;
			case (byte)CardValue.c11:
				if (sex == 1) {
					SetAudio (89, 5f);
				} else {
					SetAudio (30, 5f);
				}
				break;
			case (byte)CardValue.c12:
				if (sex == 1) {
					SetAudio (90, 5f);
				} else {
					SetAudio (31, 5f);
				}
				break;
			case (byte)CardValue.c13:
				if (sex == 1) {
					SetAudio (91, 5f);
				} else {
					SetAudio (32, 5f);
				}
				break;
			case (byte)CardValue.c14:
				if (sex == 1) {
					SetAudio (92, 5f);
				} else {
					SetAudio (33, 5f);
				}
				break;
			case (byte)CardValue.c15:
				if (sex == 1) {
					SetAudio (93, 5f);
				} else {
					SetAudio (34, 5f);
				}
				break;
			default:
				break;
			}
			value = "对子---";
		} else if (cardType == CardType.c3) {
			if (!isCompareCard) {
				randomPlaySound (sex);
			} else {
				if (sex == 1) {
					SetAudio (109, 5f);
				} else {
					SetAudio (59, 5f);
				}
			}
			value = "三不带---";
		} else if (cardType == CardType.c31) {
			if (!isCompareCard) {
				randomPlaySound (sex);
			} else {
				if (sex == 1) {
					SetAudio (94, 5f);
				} else {
					SetAudio (35, 5f);
				}
			}
			value = "三带一---";
		} else if (cardType == CardType.c32) {
			if (!isCompareCard) {
				randomPlaySound (sex);
			} else {
				if (sex == 1) {
					SetAudio (95, 5f);
				} else {
					SetAudio (36, 5f);
				}
			}
			value = "三带二--------";
		} else if (cardType == CardType.c123) {    
			// Id 115 plays alongside the voice chosen below, on a separate source, so the two
			// overlap.
			SetAudio (115, 5f);
			value = "连子--------";
			if (!isCompareCard) {
				randomPlaySound (sex);
			} else {
				if (sex == 1) {
					SetAudio (97, 5f);
				} else {
					SetAudio (38, 5f);
				}
			}
		} else if (cardType == CardType.c1122) {
			SetAudio (114, 5f);
			if (!isCompareCard) {
				randomPlaySound (sex);
			} else {
				if (sex == 1) {
					SetAudio (96, 5f);
				} else {
					SetAudio (37, 5f);
				}
			}
			value = "连队--------";
		} else if ((cardType == CardType.c411)) {
			if (!isCompareCard) {
				randomPlaySound (sex);
			} else {
				if (sex == 1) {
					SetAudio (110, 5f);
				} else {
					SetAudio (60, 5f);
				}
			}
			value = "4带2个单，或者一对-------";
		} else if (cardType == CardType.c111222) {
			if (!isCompareCard) {
				randomPlaySound (sex);
			} else {
				if (sex == 1) {
					SetAudio (98, 5f);
				} else {
					SetAudio (39, 5f);
				}
				// The plane effect 58 plays only in the compare branch, after the voice.
				SetAudio (58, 5f);
			}
			value = "飞机-------";
		} else if (cardType == CardType.c11122234) {
			if (!isCompareCard) {
				randomPlaySound (sex);
			} else {
				if (sex == 1) {
					SetAudio (98, 5f);
				} else {
					SetAudio (39, 5f);
				}
				SetAudio (58, 5f);
			}
			value = "飞机带单排.------";
		}
		else if (cardType == CardType.c1112223344) {    // 111222   3344
			if (!isCompareCard) {
				randomPlaySound (sex);
			} else {
				if (sex == 1) {
					SetAudio (98, 5f);
				} else {
					// In this plane variant the non-male voice is 40 rather than 39; the male
					// voice stays 98.
					SetAudio (40, 5f);
				}
				SetAudio (58, 5f);
			}
			value = "飞机带对子.------";
		}
		else if(cardType == CardType.c422){
			if (!isCompareCard) {
				randomPlaySound (sex);
			} else {
				if (sex == 1) {
					SetAudio (111, 5f);
				} else {
					SetAudio (61, 5f);
				}
			}
			value = "	4带2对-------";
		}
		else if (cardType == CardType.c4) {
			// A two-card c4 plays the rocket voice and rocket effect. Otherwise the bomb voice (56
			// or 55, male 108 in both cases) is followed by bomb effect 42.
			if (playCards.Length == 2) {
				if (sex == 1) {
					SetAudio (99, 5f);
				} else {
					SetAudio (41, 5f);
				}
				SetAudio (57, 5f);
			} else if (!isCompareCard) {
				if (sex == 1) {
					SetAudio (108, 5f);
				} else {
					SetAudio (56, 5f);
				}
				SetAudio (42, 5f);
			} else {
				if (sex == 1) {
					SetAudio (108, 5f);
				} else {
					SetAudio (55, 5f);
				}
				SetAudio (42, 5f);
			}
			value = "炸弹---";
		} else if (cardType == CardType.cxx) {
			// The rocket sounds play only for exactly two cards; any other length plays nothing,
			// and value keeps its empty default.
			if (playCards.Length != 2) {
			} else {
				if (sex == 1) {
					SetAudio (99, 5f);
				} else {
					SetAudio (41, 5f);
				}
				SetAudio (57, 5f);
			}
		}

		LogUtils.debug ("PlaySound", value);
	}

	/// <summary>
	/// The integer Random.Range excludes its upper bound, so r is 0, 1 or 2, each mapped to discard
	/// voices 1–3 with equal chance. Example: r = 1 selects 2, which plays 53, or 106 for sex 1.
	/// </summary>
	public void randomPlaySound (byte sex)
	{
		if(!isShortcut2)return ;
		int[] sArray = new int[]{ 1, 2, 3 };
		int r = UnityEngine.Random.Range (0, 3);
		LogUtils.debug (sArray [r] + string.Empty);
		if (sArray [r] == 1) {
			if (sex == 1) {
				SetAudio (105, 5f);
			} else {
				SetAudio (52, 5f);
			}
		} else if (sArray [r] == 2) {
			if (sex == 1) {
				SetAudio (106, 5f);
			} else {
				SetAudio (53, 5f);
			}
		} else if (sArray [r] == 3) {
			if (sex == 1) {
				SetAudio (107, 5f);
			} else {
				SetAudio (54, 5f);
			}
		}
	}
	/// <summary>
	/// For a URL already in the cache, images not yet registered are added, and any image gets the
	/// sprite at once if it has arrived. For a new URL, the entry and images are registered before
	/// the download starts, so SetAllSprite fills them all when it completes.
	/// </summary>
	public  void GetWWWSprite(Image[] iamges, string url){
		if (wwwSpriteImage.ContainsKey (url)) {
			for(int i=0;i<iamges.Length;i++){
				if(wwwSpriteImage [url].m_iamges.Contains(iamges[i])){
					if(wwwSpriteImage [url].m_sprite!=null){
						iamges [i].sprite = wwwSpriteImage [url].m_sprite;
					}
				}else{
					wwwSpriteImage[url].m_iamges.Add(iamges[i]);
					if(wwwSpriteImage [url].m_sprite!=null){
						iamges [i].sprite = wwwSpriteImage [url].m_sprite;
					}
				}
			}
		} else {
			wwwSpriteImage.Add (url, new WWWImage (url));
			for(int i=0;i<iamges.Length;i++){
				wwwSpriteImage[url].m_iamges.Add(iamges[i]);
			}
			StartCoroutine (SetSprite (url));
		}
	}
	/// <summary>
	/// Returns null both for an unknown URL and for a URL whose download has not finished.
	/// </summary>
	public static Sprite GetWWWSprite(string url){
		
		if (wwwSpriteImage.ContainsKey (url)) {
			return wwwSpriteImage[url].m_sprite;
		} else {
			
			return null;
		}
	}
	/// <summary>
	/// Runs only after the download started by the array overload, which already added the entry.
	/// The sprite uses the whole texture with its pivot at the bottom-left corner. Any exception is
	/// logged and shown to the user for 5 s.
	/// </summary>
	IEnumerator SetSprite(string url){
		WWW www = new WWW (url);
		yield return www;
		if (www != null && www.progress >= 1) {
			try{
				Texture2D texture =  www.texture;
				Sprite myHead = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
				wwwSpriteImage[url].SetAllSprite(myHead);
			}catch(Exception e){
				Debug.LogError (e);
				UI_Message.GetSingle ().Mees (e.ToString (),5f);
			}
		}
	}
	/// <summary>
	/// On a cache hit, the image gets m_sprite even while it is still null and is not added to
	/// m_iamges. On a miss, it starts its own download, and the entry is created only when that
	/// download finishes.
	/// </summary>
	public  void GetWWWSprite(string url,Image image){
		
		if (wwwSpriteImage.ContainsKey (url)) {
			image.sprite = wwwSpriteImage[url].m_sprite;
		} else {
			StartCoroutine (SetSprite (url,image));
		}
	}
	IEnumerator SetSprite(string url,Image image){
		WWW www = new WWW (url);
		yield return www;
		if (www != null && www.progress >= 1) {
			try{
				Texture2D texture =  www.texture;
				Sprite myHead = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
				// If the entry already exists, SetAllSprite also updates every image registered on
				// it, not just this one.
				if (!wwwSpriteImage.ContainsKey (url))
					wwwSpriteImage.Add (url, new WWWImage (url));
				wwwSpriteImage[url].SetAllSprite(myHead);
				image.sprite = myHead;
			}catch(Exception e){
				Debug.LogError (e);
				UI_Message.GetSingle ().Mees (e.ToString (),5f);
			}
		}
	}
	//在游戏中获取玩家头像
	public void SetWWWSpriteOnplay(string url ,int pos){
		// Downloads the avatar and hands it to the game UI for seat pos.
		StartCoroutine (SetSprite (url,pos));
	}
	/// <summary>
	/// Caches like the other overloads, then passes the sprite to UI_PlayGame only when its
	/// instance exists. Otherwise the sprite stays cached without being shown.
	/// </summary>
	IEnumerator SetSprite(string url,int pos){
		WWW www = new WWW (url);
		yield return www;
		if (www != null && www.progress >= 1) {
			try{
				Texture2D texture =  www.texture;
				Sprite myHead = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
				if (!wwwSpriteImage.ContainsKey (url))
					wwwSpriteImage.Add (url, new WWWImage (url));
				wwwSpriteImage[url].SetAllSprite(myHead);
				if(UI_PlayGame.GetSingle()!=null)
					UI_PlayGame.GetSingle().SetPlayerImage(myHead,pos);
			}catch(Exception e){
				Debug.LogError (e);
				UI_Message.GetSingle ().Mees (e.ToString (),5f);
			}
		}
	}
}

/// <summary>
/// One per URL in wwwSpriteImage: the downloaded sprite plus every Image waiting for it.
/// </summary>
public class WWWImage{
	string m_url;
	public Sprite m_sprite;
	public List<Image> m_iamges = new List<Image> ();
	public WWWImage(string url){
		m_url = url;
	}
	/// <summary>
	/// A null sprite shows an error message, when the message UI exists, and returns without
	/// touching the images. Null entries in the list are skipped, so destroyed images do not break
	/// the loop.
	/// </summary>
	public void SetAllSprite(Sprite sprite){
		m_sprite=sprite;
		if(m_sprite==null){
			if(UI_Message.GetSingle()!=null){
				UI_Message.GetSingle().Mees("下载图片出错",3f);
			}
			return;
		}
		for(int i=0;i<m_iamges.Count;i++){
			if(m_iamges[i]!=null)
				m_iamges [i].sprite = m_sprite;
		}
	}
}
