/*
 * Runs a scripted terminal conversation. Start picks a line list from the scene name and the saved
 * "lang" preference, shows the first line, plays the incoming sounds and spawns a notification
 * marker. While a PC collider stays in the trigger and holds Interact, OnTriggerStay swings the
 * right hand toward this object, then advances counter by one and types that line out a character
 * at a time. A finished line sets timer to 5, and Update counts it down, shows "typing..." near
 * the end, then advances counter again and shows the next line whole. Both paths share counter,
 * timer, textlenght and start_typing, and a "The signal is lost" line ends the exchange in red.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using TeamUtility.IO;
using System;
using System.Linq;

public class DIALOGUE : MonoBehaviour {

	public Text text;
	/// <summary>
	/// Seconds left before the next line is shown. It is 0 while idle or while the player is
	/// typing, and OnTriggerStay only accepts Interact at exactly 0, so setting it to 5 locks input
	/// until Update fires and sets it back to 0.
	/// </summary>
	float timer;
	/// <summary>
	/// Index of the line being shown or typed. It always starts at 0 here, whatever Dialogue_cnt
	/// holds.
	/// </summary>
	int counter;
	/// <summary>
	/// Only produces a log message when a timed line fires.
	/// </summary>
	public bool finale;
	/// <summary>
	/// Indicators toggled as opposites: messageIN is on while a line is shown, and messageOUT is on
	/// while a typed reply waits for the answer.
	/// </summary>
	public GameObject messageIN;
	public GameObject messageOUT;
	public bool AllowSound=true;
	/// <summary>
	/// Spawned once in Start and driven from OnTriggerStay and OnTriggerExit.
	/// </summary>
	GameObject notification;
	public bool allowNotification=true;
	/// <summary>
	/// Switched, along with _destroyOBJ, only when Update advances counter onto the last index.
	/// </summary>
	public GameObject HIDE;
	public GameObject UNHIDE;
	public GameObject _destroyOBJ;

	/// <summary>
	/// A single entry makes Count-1 equal 0, so the Interact guard counter&lt;Count-1 never passes
	/// and the text stays static with no typing or timer.
	/// </summary>
	List<string> dialogue1 = new List<string>{"prisoner ID - 1.618.034\n\nCommitted crime:\n- Disobedience to the agency's order.\n*Detailed information - N/A, confidential.*\n\nDate of the penalty establishment / period:\n- 6.12.4998 / 3years\n\nPunishment description:\n- Cryopreservation."
	};
	List<string> dialogue1_ru = new List<string>{"ИД заключенного - 1.618.034\n\nСовершенное преступление:\n- Неповиновение приказу агентства.\n*Подробная информация - недоступная, секретная.*\n\nДата установления казни / период:\n- 6.12.4998 / 3 года\n\nОписание наказания:\n- криоконсервация."
	};
	List<string> dialogue1_lt = new List<string>{"Nuteistojo ID - 1.618.034\n\nĮvykdytas nusikaltimas:\n- Agentūros nurodymų nepaisymas.\n*Papildoma informacija - neprieinama, įslaptinta.*\n\nBausmės įsigaliojimo data / trukmė:\n- 6.12.4998 / 3 metai\n\nBausmės aprašymas:\n- kreokonservacija."
	};

	List<string> dialogue2h = new List<string>{"\nCrane status - fully operational.\n\nMain engine status - 89%.\n\nLifting power - 350kg."
	};
	List<string> dialogue2h_ru = new List<string>{"\nСостояние крана - полностью работоспособно.\n\nСостояние основного двигателя - 89%.\n\nГрузоподъемность - 350kg."
	};
	List<string> dialogue2h_lt = new List<string>{"\nKrano būklė - pilnai veiklus.\n\nVariklio būklė - 89%.\n\nKeliamoji galia - 350kg."
	};

	/// <summary>
	/// Entries alternate between incoming and typed. Even indices are shown whole by Update or
	/// Start, and odd indices are typed by the player in OnTriggerStay. With 9 entries, index 7 is
	/// the last typed reply and index 8 arrives through the timer.
	/// </summary>
	List<string>dialogue10 = new List<string>{ "Hello,",
		"Hi",
		"How did you manage to get here?",
		"Just passing by.",
		"I need your help.",
		"What exactly?",
		"I can not fully function, could you turn on the electricity in another block ?",
		"Who are you ?",
		"The signal is lost."};
	List<string>dialogue10_ru = new List<string>{ "Здравствуйте,",
		"Здравствуй",
		"Как вы сумели сюда добраться?",
		"Просто проходил мимо.",
		"Мне нужна ваша помощь.",
		"Что именно?",
		"Я не могу полностью функционировать, не могли бы вы включить электричество в другом блоке?",
		"Кто ты ?",
		"The signal is lost."};
	List<string>dialogue10_lt = new List<string>{ "Labas,",
		"Sveiki, gyvi.",
		"Kaip jūs sugebėjote čia patekti?",
		"Tiesiog ėjau pro šalį.",
		"Man reikia jūsų pagalbos.",
		"Kokios pagalbos?",
		"Aš negaliu pilnai funkcionuoti, ar negalėtumėte įjungti elektrą kitame bloke?",
		"Kas jūs?",
		"The signal is lost."};

	List<string>dialogue12 = new List<string>{ "Carefully, one of them crawled through the vent pipe.",
		"You mean monsters?",
		"Yes, if you call them that - monster",
		"How do you know?",
		"I see them through the camera. Use the laser.",
		"What kind of laser?",
		"The signal is lost."};
	List<string>dialogue12_ru = new List<string>{ "Будьте внимательным, один из них прополз через вентиляционную трубу.",
		"Вы имеете в виду монстров?",
		"Да, если вы их так называете« - монстр.",
		"Откуда вы знаете?",
		"Я вижу их через камеру. Используйте лазер.",
		"Какой еще лазер?",
		"The signal is lost."};
	List<string>dialogue12_lt = new List<string>{ "Būkite atsargus, vienas iš jų lenda per ventiliacijos vamzdį.",
		"Jūs turite omenį monstrus?",
		"Taip, jei jūs juos taip vadinate - monstras",
		"Iš kur jūs žinote?",
		"Aš matau juos per kameras, naudokite lazerį.",
		"Kokį dar lazerį?",
		"The signal is lost."};

	List<string>dialogue13 = new List<string>{ "My signal is weak, you must turn on the second power supply then I can help you.",
		"How are you going to do this?",
		"I can control this facility, watch them through cameras, close automatic doors in front of them.",
		"Where is this second block?",
		"Carefully, next to the checkpoint there is another monster.",
		"The signal is lost."};
	List<string>dialogue13_ru = new List<string>{ "Мой сигнал слабый, вы должны включить второй источник питания, а затем я могу вам помочь.",
		"Как вы собираетесь это делать?",
		"Я могу управлять этим зданиям, наблюдать за ними через камеры, закрывать перед ними автоматические двери.",
		"Где этот второй блок?",
		"Внимательно, рядом с контрольной точкой есть еще один монстр.",
		"The signal is lost."};
	List<string>dialogue13_lt = new List<string>{"Mano signalas silpnas, jūs turite įjungti antrą energijos šaltinį, po to aš galėsiu jums padėti.",
		"Kaip jūs žadate tai padaryti?",
		"Aš galiu valdyti šitą pastatą, stebėti juos per kameras, uždarinėti automatines duris priešais juos.",
		"Kur tas antras blokas?",
		"Atsargiai, šalia kontrolės punkto yra dar vienas monstras.",
		"The signal is lost."};

	List<string>dialogue14 = new List<string>{ "Excellent you coped with lasers. They can cut not only the flesh but also different objects.",
		"Would have said it earlier.",
		"Mathematically it does not depend on me.",
		"How do I get out of this room so they don't eat me?",
		"Firstly always turn off the flashlight because it attracts them even through the wall.",
		"and secondly?",
		"The signal is lost."};
	List<string>dialogue14_ru = new List<string>{ "Отлично, вы справлялись с лазерами, они могут резать не только плоть, но и разные предметы.",
		"Раньше бы это сказал.",
		"Математически это не зависит от меня",
		"Как мне выйти из этой комнаты, чтобы они не съели меня?",
		"Во-первых, всегда выключайте фонарик, потому что он привлекает их даже сквозь стену",
		"А во-вторых?",
		"The signal is lost."};
	List<string>dialogue14_lt = new List<string>{"Nuostabu , jūs susitvarkėte su lazeriais. Jie gali pjauti ne tik kūną, bet ir kitus daiktus.",
		"Galėjote perspėti anksčiau.",
		"Matematiškai tai nuo manęs nepriklauso.",
		"Kaip man ištrūkti iš šio kambario kad jie manęs nesuėstų?",
		"Pirmiausia visada išjunkite žibintuvėlį, todėl kad jisai juos vilioja netgi kiaurai sienas",
		"O antra?",
		"The signal is lost."};

	List<string>dialogue15 = new List<string>{ "The second power block is in the elevator shachte. You'll have to go down there.",
		"Who are these dead people?",
		"These people - the workers of this corporation - have been trapped since electricity has disappeared. They died of hunger.",
		"But how did you survive?",
		"I did not survive.",
		"The signal is lost."};
	List<string>dialogue15_ru = new List<string>{"Второй блок питания находится в лифтовой шахте, вам нужно будет туда попасть.",
		"Кто эти мертвые люди?",
		"Эти люди - рабочие этой корпорации - оказались в ловушке, поскольку электричество исчезло. Они умерли от голода.",
		"Но как вы выжили?",
		"Я не выжил",
		"The signal is lost."};
	List<string>dialogue15_lt = new List<string>{  "Antras energijos blokas randasi lifto šachtoje, Jums reikės tenai.",
		"Kieno šitie palaikai?",
		"Šie palaikai žmonių kurie dirbo šioje korporacijoje - jie atsidūrė aklavietėje dingus elektrai. Jie mirė iš bado.",
		"Bet kaip jūs išgyvenote?",
		"Aš neišgyvenau",
		"The signal is lost."};

	/// <summary>
	/// With two entries the player types index 1. Update then finds counter already at Count-1, so
	/// it shows the same line again and runs the HIDE/UNHIDE switch.
	/// </summary>
	List<string>dialogue18 = new List<string>{"Wait till I clear the path for you.",
		"I have cleared the way for you. Now you can safely pass.",
	};
	List<string>dialogue18_ru = new List<string>{"Подождите, пока я очищу путь для вас.",
		"Я расчистил вам дорогу, теперь вы можете спокойно пройти.",
	};
	List<string>dialogue18_lt = new List<string>{
		"Palaukite kol aš išvalysiu kelią jums.",
		"Aš išvaliau jums kelią. Dabar galite drąsiai eiti.",
	};

	List<string>dialogue19 = new List<string>{"Come closer to the monitor",
		"I'm already near the monitor.",
		"I must thank you for the energy that is now enough.",
		"And where are you",
		"I'm behind this steel door. You can go in, now it will open.",
	};
	List<string>dialogue19_ru = new List<string>{"Подходите ближе к монитору.",
		"Я уже рядом с монитором",
		"Я должен поблагодарить вас за энергию, которой сейчас достаточно",
		"И где ты",
		"Я за этой стальной дверью, вы можете войти, теперь она откроется.",
	};
	List<string>dialogue19_lt = new List<string>{"Prieikite arčiau prie monitoriaus.",
		"Aš jau šalia monitoriaus.",
		"Aš turiu jums padėkoti už energiją, dabar jos pakanka.",
		"Kur jūs?",
		"Aš už šitos metalinių durų, Jūs galite įeiti, dabar jos atsidarys.",
	};

	/// <summary>
	/// Used for scene21 whatever the language setting.
	/// </summary>
	List<string> dialogue21 = new List<string>{ "Hello my friend. it's me.",
		"Who is this you?"};

	public List<string> main_dialogue = new List<string>();
	/// <summary>
	/// Only Start reads this, to choose the first line displayed. Advancing uses counter.
	/// </summary>
	public int Dialogue_cnt;

	/// <summary>
	/// When false, the "typing..." suffix during the countdown is skipped.
	/// </summary>
	public bool addTyping=true;
	public string writingText = string.Empty;
	/// <summary>
	/// Number of characters of the current line revealed so far. Update resets it for each new
	/// line.
	/// </summary>
	public int textlenght;
	float typing_timer;
	/// <summary>
	/// Makes the counter++ in OnTriggerStay run once per reply. It is cleared on the first frame of
	/// typing and set again when Update shows the next line.
	/// </summary>
	bool start_typing=true;
	void Start () {
		// Language values 0, 1 and 2 pick English, Russian and Lithuanian lists. Any other value,
		// or an unlisted scene, leaves main_dialogue as assigned in the Inspector.
		if(Application.loadedLevelName == "scene1")
		{
			if (PlayerPrefs.GetInt("lang")==0)
			{
				main_dialogue= dialogue1;
			}
			if (PlayerPrefs.GetInt("lang")==1)
			{
				main_dialogue= dialogue1_ru;
			}
			if (PlayerPrefs.GetInt("lang")==2)
			{
				main_dialogue= dialogue1_lt;
			}
		}
		if(Application.loadedLevelName == "scene2h")
		{
			if (PlayerPrefs.GetInt("lang")==0)
			{
				main_dialogue= dialogue2h;
			}
			if (PlayerPrefs.GetInt("lang")==1)
			{
				main_dialogue= dialogue2h_ru;
			}
			if (PlayerPrefs.GetInt("lang")==2)
			{
				main_dialogue= dialogue2h_lt;
			}
		}
		if(Application.loadedLevelName == "scene10")
		{
			if (PlayerPrefs.GetInt("lang")==0)
			{
				main_dialogue= dialogue10;
			}
			if (PlayerPrefs.GetInt("lang")==1)
			{
				main_dialogue= dialogue10_ru;
			}
			if (PlayerPrefs.GetInt("lang")==2)
			{
				main_dialogue= dialogue10_lt;
			}
		}
		if(Application.loadedLevelName == "scene12")
		{
			if (PlayerPrefs.GetInt("lang")==0)
			{
				main_dialogue= dialogue12;
			}
			if (PlayerPrefs.GetInt("lang")==1)
			{
				main_dialogue= dialogue12_ru;
			}
			if (PlayerPrefs.GetInt("lang")==2)
			{
				main_dialogue= dialogue12_lt;
			}
		}
		if(Application.loadedLevelName == "scene13")
		{
			if (PlayerPrefs.GetInt("lang")==0)
			{
				main_dialogue= dialogue13;
			}
			if (PlayerPrefs.GetInt("lang")==1)
			{
				main_dialogue= dialogue13_ru;
			}
			if (PlayerPrefs.GetInt("lang")==2)
			{
				main_dialogue= dialogue13_lt;
			}
		}
		if(Application.loadedLevelName == "scene14")
		{
			if (PlayerPrefs.GetInt("lang")==0)
			{
				main_dialogue= dialogue14;
			}
			if (PlayerPrefs.GetInt("lang")==1)
			{
				main_dialogue= dialogue14_ru;
			}
			if (PlayerPrefs.GetInt("lang")==2)
			{
				main_dialogue= dialogue14_lt;
			}
		}
		if(Application.loadedLevelName == "scene15")
		{
			if (PlayerPrefs.GetInt("lang")==0)
			{
				main_dialogue= dialogue15;
			}
			if (PlayerPrefs.GetInt("lang")==1)
			{
				main_dialogue= dialogue15_ru;
			}
			if (PlayerPrefs.GetInt("lang")==2)
			{
				main_dialogue= dialogue15_lt;
			}
		}
		if(Application.loadedLevelName == "scene18")
		{
			if (PlayerPrefs.GetInt("lang")==0)
			{
				main_dialogue= dialogue18;
			}
			if (PlayerPrefs.GetInt("lang")==1)
			{
				main_dialogue= dialogue18_ru;
			}
			if (PlayerPrefs.GetInt("lang")==2)
			{
				main_dialogue= dialogue18_lt;
			}
		}
		if(Application.loadedLevelName == "scene19")
		{
			if (PlayerPrefs.GetInt("lang")==0)
			{
				main_dialogue= dialogue19;
			}
			if (PlayerPrefs.GetInt("lang")==1)
			{
				main_dialogue= dialogue19_ru;
			}
			if (PlayerPrefs.GetInt("lang")==2)
			{
				main_dialogue= dialogue19_lt;
			}
		}
		if(Application.loadedLevelName == "scene21"){
			main_dialogue= dialogue21;
		}
			// main_dialogue must hold an entry at Dialogue_cnt, or this indexing throws on an
			// empty or short list.
			text.text =  main_dialogue[Dialogue_cnt];
		if(AllowSound){
			// A missing AudioSource is added fully 3D (spatialBlend 1). Update and OnTriggerStay
			// later fetch it without a null check, so they rely on this when AllowSound is true.
			if (transform.GetComponent<AudioSource>() == null) {
				gameObject.AddComponent<AudioSource>().spatialBlend=1;
			}
			transform.GetComponent<AudioSource> ().minDistance = 5;
			transform.GetComponent<AudioSource> ().PlayOneShot (Resources.Load("Sound/message_in") as AudioClip);
			// The voice clip is named after the scene and language, for example scene10 with lang
			// 1 gives Sound/AI_VOICE/scene10_1.
			transform.GetComponent<AudioSource> ().PlayOneShot (Resources.Load("Sound/AI_VOICE/"+Application.loadedLevelName+"_"+PlayerPrefs.GetInt("lang")) as AudioClip);	
			Debug.Log("Sound/AI_VOICE/"+Application.loadedLevelName+"_"+counter);
		}
		if(messageIN != null)
			messageIN.SetActive(true);
		if(messageOUT != null)
			messageOUT.SetActive(false);
		
		// The marker's sphere collider is widened by 3 units.
		if (notification == null && allowNotification) {
			notification = (GameObject)Instantiate(Resources.Load("NOTIFICATION"),transform.position,Quaternion.identity);
			notification.GetComponent<SphereCollider>().radius+=3;
		}
	}


	void Update () {
		if(timer>0){
			timer-=Time.deltaTime;
			// Timer starts at 5, so the suffix appears once 2 seconds have passed and stays for
			// the last 3. The Contains check keeps it from being appended every frame.
			if (timer<3 && text.text.Contains("typing")==false&&addTyping){
				text.text+="\n\ntyping...";
			}
			// Timer has run out, so the reply window closes and the next incoming line is shown.
			if(timer<0){
				if(messageIN != null)
					messageIN.SetActive(true);
				if(messageOUT != null)
					messageOUT.SetActive(false);

				if (finale) {
					Debug.Log("GOTOCREDITS");
				}


				// Bounded so counter never passes the last index. At the last index it stays put
				// and the same line is shown again.
				if (counter<main_dialogue.Count-1){
					counter++;
				}

				// This path alone runs the end-of-dialogue switch. A list whose last line is
				// reached by typing (an odd last index, as in dialogue13) never gets here.
				if (counter==main_dialogue.Count-1){
					if(HIDE!=null)
						HIDE.SetActive(false);

					if(UNHIDE!=null)
						UNHIDE.SetActive(true);
				
					if(_destroyOBJ!=null)
						Destroy (_destroyOBJ);
				}

				// Overwrites the text, which also removes the "typing..." suffix, and arms
				// start_typing for the next reply.
				text.text= main_dialogue[counter];
				textlenght = 0;
				start_typing=true;

				// An ordinary line replays the incoming sounds. The signal-lost line instead turns
				// the text red, which OnTriggerStay then treats as finished.
				if (text.text.Contains("The signal is lost")==false){
					
					if (AllowSound){
						transform.GetComponent<AudioSource> ().PlayOneShot (Resources.Load("Sound/message_in") as AudioClip);
						int lang=PlayerPrefs.GetInt("lang");
						transform.GetComponent<AudioSource> ().PlayOneShot (Resources.Load("Sound/AI_VOICE/"+Application.loadedLevelName+"_"+lang) as AudioClip);
					}
				}else{
					text.color = Color.red;
					if(messageIN != null)
						messageIN.SetActive(false);
					if(messageOUT != null)
					messageOUT.SetActive(false);
				}
				// Back to exactly 0 so OnTriggerStay accepts Interact again.
				timer=0;
			}
		}
	}


	void OnTriggerStay(Collider col){
		if (col.GetComponent<PC>()!=null){
			if (notification != null){
				// Red text means the dialogue is over, so the marker is disabled. Otherwise it
				// shows only while input is accepted (timer 0) and is deactivated during the
				// countdown.
				if(text.color!=Color.red){
					if(timer==0){
						notification.GetComponent<NotificationController>().Show(true);
					}else{
						notification.GetComponent<NotificationController>().Deactivate();
					}
				}else{
					notification.GetComponent<NotificationController>().Disable();
				}
			}
			// Interact must be held throughout: releasing it stops the hand and the typing
			// mid-line. The counter check blocks input once the last line is reached.
			if (InputManager.GetButton("Interact",PlayerID.One)&&timer==0&&counter<main_dialogue.Count-1){
				col.GetComponent<PC>().handRotation=false;
				col.GetComponent<PC>().IK_Rhand=transform;
				// Weight grows by 3 per second, so typing starts roughly a third of a second after
				// the hold begins.
				if (col.GetComponent<PC>().Rhand_weight<1)
					col.GetComponent<PC>().Rhand_weight+=Time.deltaTime*3;

				if (col.GetComponent<PC>().Rhand_weight>1){
					// The first frame past the hand threshold moves to the reply line, and the
					// following frames only continue typing it.
					if (start_typing){
						counter++;
						start_typing=false;
					}
					if (main_dialogue[counter].Contains("The signal is lost")==false){
						if (textlenght<main_dialogue[counter].Length){
							typing_timer+=Time.deltaTime;
							// At most one character is added per frame once 0.1 s has built up,
							// about ten per second. A 20-character reply takes around 2 seconds,
							// each step playing one of four random key clips (Random.Range with
							// ints excludes 4).
							if (typing_timer>0.1f){
								textlenght++;
								if (AllowSound){
									int blep = UnityEngine.Random.Range (0, 4);
									transform.GetComponent<AudioSource> ().PlayOneShot ((AudioClip)Resources.Load ("Sound/keyboard_typing"+blep));
								}
								typing_timer=0;
							}
							text.text=main_dialogue[counter].Substring(0,textlenght);
						}
					}else{
						text.text=main_dialogue[counter];
					}
					
					// A fully typed reply starts the 5-second wait for the answer. A signal-lost
					// line is shown whole at once, goes red and leaves timer at 0.
					if (text.text.Length==main_dialogue[counter].Length){
						if (text.text.Contains("The signal is lost")==false){
							timer=5;
							if (AllowSound)
								transform.GetComponent<AudioSource>().PlayOneShot(Resources.Load("Sound/message_out") as AudioClip);
							if(messageIN != null)
								messageIN.SetActive(false);
							if(messageOUT != null)
								messageOUT.SetActive(true);
						}else{
							text.color = Color.red;
							if(messageIN != null)
								messageIN.SetActive(false);
							if(messageOUT != null)
								messageOUT.SetActive(false);						}
					}
				}
			}
		}
	}
	/// <summary>
	/// Deactivates the marker when the player leaves, even after it was disabled.
	/// </summary>
	void OnTriggerExit(Collider col){
		if (col.GetComponent<PC>()!=null && notification != null){
			notification.GetComponent<NotificationController>().Deactivate();
		}
	}
}
