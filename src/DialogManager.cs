/*
 * Runs the in-level conversation overlay. It loads a per-language chapter list from a serialized
 * resource. Whenever the level status reported by LevelEventManager changes, it looks up the
 * conversation for the current mission and that status. Playback is a per-frame state machine in
 * Update: an optional background cross-fade, then a delayed fade-in of the portraits and name
 * labels, then a typewriter reveal of the text with word wrapping and a typing sound. tabSpam
 * skips or advances, nextDialog loads each statement's portraits and speaker, and closeDialog
 * hands control back to the HUD; checkDialog must set the conversation before startDialog runs.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using pl.belrabex.vamptale.models;
using System;
using UnityEngine;

public class DialogManager : MonoBehaviour {

	
	const float FADE_TIME = 1.0f;
	const float APPEAR_TIME = 2.0f;
	
	/// <summary>
	/// Scale is replaced in setDialogPos by an aspect-ratio band; screens wider than 1.5:1 keep the
	/// 1.2 set here.
	/// </summary>
	public float pictScale = 1f;
	private float Scale = 1.2f;
	
	/// <summary>
	/// dialog is the full text of the current statement; dialogBuf is its revealed part with line
	/// breaks inserted by convertDialog.
	/// </summary>
	string dialogBuf, dialog;
	int enterDelay = 50; //ile znaków w linijce plus minus
	string enterString = "\n";
	string spaceString = " ";
	
	int currentCharNumber = 0;
	/// <summary>
	/// Fractional characters owed to the reveal, accumulated from displaySpeed times frame time.
	/// </summary>
	float charNumberBuf;
	
	private float DialogueSpeed;   //szybkosc wyswietlania tekstu
	private float displaySpeed;
	
	private int nrchap;
	
	int csi = 0;  //conversation statement index
	private bool dodialog = false;
	/// <summary>
	/// Conversation picked by checkDialog for the current mission and level status; nextDialog and
	/// tabSpam read it, and eraseDialogData clears it.
	/// </summary>
	Conversation cC;
	/// <summary>
	/// Last level status seen; Update compares it with LevelEventManager.LevelStatus so a lookup
	/// runs once per status change.
	/// </summary>
	private LevelStatus levelStatus;
	
	/// <summary>
	/// Nothing in this class changes cst, so only the first stage of each statement is read.
	/// </summary>
	int cst = 0; //conversation stage
	
	public IList<pl.belrabex.vamptale.models.Chapter> Chapters;
	Camera cam;
	
	public static DialogManager Instance;
	public Texture defTex;
	
	//character fading
	float fade;
	float appear;
	float appearBuf = 0;
	float fadeBufChar = 0;
	
	//background fading
	float fadeBufBack;
	
	//language
	private string language;
	private TextAsset ta;
	
	
	
	float SFX_volume;
	int Tutorials_switch;
	
	public GUIText lol;
	public Font FontRU;
	public Material FontRUMat;
	public GUIText leftNameGT;
	public GUIText centerNameGT;
	public GUIText rightNameGT;
	/// <summary>
	/// Set instead of starting playback when the status is LevelFailureNewMissionPart; setDialogPos
	/// clears it.
	/// </summary>
	public bool dialogWait = false;
	public TextMesh leftName;
	public TextMesh centerName;
	public TextMesh rightName;
	
	public Transform fadeBackground;
	/// <summary>
	/// changing is true while the background fades out before a swap; changeBuf counts down from
	/// appear to zero during that fade.
	/// </summary>
	bool changing = false;
	float changeBuf = 0;
	
	/// <summary>
	/// Keys are matched case-sensitively against the folder name taken from a portrait path, so
	/// "Princess" and "Queen" must keep their capitals. Languages without their own table fall back
	/// to these names.
	/// </summary>
	private Dictionary<string, string> Names = new Dictionary<string, string>() 
	{
		{ "bat", "Ren" },
		{ "huntress", "Gratel" },
		{ "king", "Morcerf" },
		{ "knight", "Coveras" },
		{ "orc", "Gruum" },
		{ "Princess", "Mina" },
		{ "Queen", "Beatrice" },
		{ "Servant", "Ren" },
		{ "sorceress", "Yavanna" }
	};
	
	private Dictionary<string, string> NamesRU = new Dictionary<string, string>()
	{
		{ "bat", "Рен" },
		{ "huntress", "Гретель" },
		{ "king", "Морцерф" },
		{ "knight", "Каверас" },
		{ "orc", "Груум" },
		{ "Princess", "Мина" },
		{ "Queen", "Беатрис" },
		{ "Servant", "Рен" },
		{ "sorceress", "Йаванна" }
	};
	
	private Dictionary<string, string> NamesJP = new Dictionary<string, string>()
	{
		{ "bat", "レン" },
		{ "huntress", "グラテル" },
		{ "king", "モーセフ" },
		{ "knight", "コベラス" },
		{ "orc", "グルーム" },
		{ "Princess", "ミナ" },
		{ "Queen", "ベアトリス" },
		{ "Servant", "レン" },
		{ "sorceress", "ヤヴァンナ" }
	};
	
	private Dictionary<string, string> NamesCN = new Dictionary<string, string>()
	{
		{ "bat", "雷恩" },
		{ "huntress", "葛蓝特" },
		{ "king", "莫尔瑟夫" },
		{ "knight", "康佛拉斯" },
		{ "orc", "葛孺" },
		{ "Princess", "米娜" },
		{ "Queen", "比阿特丽丝" },
		{ "Servant", "雷恩" },
		{ "sorceress", "雅帆娜" }
	};
	
	void Awake() 
	{
		Instance = this;
		// A stored choice wins; without one, the system language is used and saved so later scenes
		// pick the same data file.
		if(language == string.Empty || !PlayerPrefs.HasKey("language") ) {
			language = Application.systemLanguage.ToString();
			PlayerPrefs.SetString("language",language);
		}
		else {
			language = PlayerPrefs.GetString("language");
		}
		
		if(!PlayerPrefs.HasKey("SFX_VOL")){
			SFX_volume = 0.5f;
		}
		else {
			SFX_volume = PlayerPrefs.GetFloat("SFX_VOL");
		}
		
		if(!PlayerPrefs.HasKey("DIAL_SPEED")){
			DialogueSpeed = 0.2f;
		}
		else {
			DialogueSpeed = PlayerPrefs.GetFloat("DIAL_SPEED");
		}
		
		if(!PlayerPrefs.HasKey("Tutorials_Switch")){
			Tutorials_switch = 1;
		}
		else {
			Tutorials_switch = PlayerPrefs.GetInt("Tutorials_Switch");
		}
		
		
	}
	
	// Use this for initialization
	void Start()
	{
		
		
		fadeBufBack = 1.0f;
		// Timings follow the dialogue speed setting. With the default 0.2: appear = 2 - 0.4 = 1.6
		// s of waiting, fade = 1 - 0.1 = 0.9 s of fade-in, displaySpeed = 20 + 16 = 36 characters
		// per second. At 1.0 the wait drops to 0, the fade to 0.5 s and the reveal rises to 100
		// characters per second.
		appear = APPEAR_TIME - APPEAR_TIME * DialogueSpeed;
		fade = 1.0f - 0.5f * DialogueSpeed; 
		displaySpeed = 20f + 80f*DialogueSpeed;
		defTex = PackManager.Instance.defTex;
		
		nrchap = GlobalVariables.lastSelectedCh;
		cam = GameObject.FindGameObjectWithTag("MainCamera").camera;
		try
		{
			if(language == "Polish"){
				ta = Resources.Load("convertedPL") as TextAsset;
			}
			else if(language == "Russian"){
				ta = Resources.Load("convertedRU") as TextAsset;
			}
			else if(language == "German"){
				ta = Resources.Load("convertedDE") as TextAsset;
			}
			else if(language == "French"){
				ta = Resources.Load("convertedFR") as TextAsset;
			}
			else if(language == "Spanish"){
				ta = Resources.Load("convertedES") as TextAsset;
			}
			else if(language == "Japanese"){
				ta = Resources.Load("convertedJP") as TextAsset;
				// Japanese and Chinese wrap after about 24 characters instead of 50, since their
				// glyphs are wider.
				enterDelay = 24;
			}
			else if(language == "Chinese"){
				ta = Resources.Load("convertedCN") as TextAsset;
				enterDelay = 24;
			}
			else {
				ta = Resources.Load("convertedENG") as TextAsset;
			}
			Stream stream = new MemoryStream(ta.bytes);
			var binaryFormatter = new BinaryFormatter();
			// If loading or deserializing throws, the message is logged and Chapters stays null,
			// which makes checkDialog report no dialog.
			Chapters = (IList<Chapter>)binaryFormatter.Deserialize (stream);
			
			stream.Close ();	
		}
		catch(Exception ex)
		{
			Debug.Log(ex.Message);
		}
		
		if(lol != null){
			if(language == "Russian"){
				lol.font = centerNameGT.font = rightNameGT.font = leftNameGT.font = FontRU;
				lol.material = centerNameGT.material = rightNameGT.material = leftNameGT.material = FontRUMat;
				lol.fontSize = Screen.height/18;
				leftNameGT.fontSize = centerNameGT.fontSize = rightNameGT.fontSize = Screen.height/14;
				leftNameGT.transform.position = centerNameGT.transform.position = rightNameGT.transform.position = new Vector3(leftNameGT.transform.position.x, 0.31f, leftNameGT.transform.position.z);
			}
			else if(language == "Japanese" || language == "Chinese"){
				lol.fontSize = Screen.height/19;
				leftNameGT.fontSize = centerNameGT.fontSize = rightNameGT.fontSize = Screen.height/14;
			}
			else {
				lol.fontSize = Screen.height/16;
				leftNameGT.fontSize = centerNameGT.fontSize = rightNameGT.fontSize = Screen.height/10;
			}
			
			// Aspect-ratio bands move the text and name labels horizontally. A 4:3 screen (1.33)
			// falls in the 1.4 band and 16:10 (1.6) in the 1.7 band; 16:9 (1.78) matches none and
			// keeps the positions set in the scene.
			if(Screen.width <= Screen.height*1.3f){
				lol.transform.position = new Vector3(0, lol.transform.position.y, lol.transform.position.z);
				leftNameGT.transform.position = centerNameGT.transform.position = rightNameGT.transform.position = new Vector3(0.133f, leftNameGT.transform.position.y, leftNameGT.transform.position.z);
			}
			else if(Screen.width <= Screen.height*1.4f){
				lol.transform.position = new Vector3(0.038f, lol.transform.position.y, lol.transform.position.z);
				leftNameGT.transform.position = centerNameGT.transform.position = rightNameGT.transform.position = new Vector3(0.155f, leftNameGT.transform.position.y, leftNameGT.transform.position.z);
			}
			else if(Screen.width <= Screen.height*1.55f){
				lol.transform.position = new Vector3(0.09f, lol.transform.position.y, lol.transform.position.z);
				leftNameGT.transform.position = centerNameGT.transform.position = rightNameGT.transform.position = new Vector3(0.127f, leftNameGT.transform.position.y, leftNameGT.transform.position.z);
			}
			else if(Screen.width <= Screen.height*1.7f){
				lol.transform.position = new Vector3(0.120f, lol.transform.position.y, lol.transform.position.z);
				leftNameGT.transform.position = centerNameGT.transform.position = rightNameGT.transform.position = new Vector3(0.118f, leftNameGT.transform.position.y, leftNameGT.transform.position.z);
			}
		}
	}
	
	/// <summary>
	/// Moves the overlay in front of the camera at z -8 and sizes it to the visible height. It then
	/// pins the left and right portraits to the screen edges and the center one to the middle.
	/// </summary>
	void setDialogPos()
	{
		dialogWait = false;
		GameObject.FindWithTag("MainCamera").GetComponent<LevelGUIManager>().GUIStatus = GUIStatus.Dialogs;
		transform.position = new Vector3(cam.transform.position.x,cam.transform.position.y,-8);
		// objectSize is half the world height the camera shows at depth 1. For a 10-unit view it
		// is 5, which becomes the overlay scale.
		float objectSize = (cam.ScreenToWorldPoint(new Vector3(cam.pixelWidth, cam.pixelHeight, 1)).y - cam.ScreenToWorldPoint(Vector3.zero).y)*0.5f;
		
		transform.localScale = Vector3.one * objectSize;
		if(Screen.width <= Screen.height*1.4f){
			Scale = 1f;
		}
		else if(Screen.width <= Screen.height*1.5f){
			Scale = 1.1f;
		}
		// Portrait half-width used as edge margin. For that 10-unit view and Scale 1.2 it is 5 *
		// 0.5 * 1.2 = 3, so the left portrait's center sits 3 units from the left edge.
		objectSize *= 0.5f * Scale;
		
		
		foreach(Transform t in transform){
			switch(t.name){
				case "LeftCharacter":
				Vector3 positionOffsetLeft = t.transform.position;
				positionOffsetLeft = new Vector3(cam.ScreenToWorldPoint(Vector3.zero).x + objectSize, positionOffsetLeft.y, positionOffsetLeft.z);
				t.transform.position = positionOffsetLeft;
				break;
				case "CenterCharacter":
				Vector3 positionOffsetCenter = t.transform.position;
				positionOffsetCenter = new Vector3(transform.position.x, positionOffsetCenter.y, positionOffsetCenter.z);
				t.transform.position = positionOffsetCenter;
				break;
				case "RightCharacter":
				Vector3 positionOffsetRight = t.transform.position;
				positionOffsetRight = new Vector3(cam.ScreenToWorldPoint(new Vector3(cam.pixelWidth, 1, 1)).x - objectSize, positionOffsetRight.y, positionOffsetRight.z);
				t.transform.position = positionOffsetRight;
				break;
			}
		}
		
		
		
	}
	
	/// <summary>
	/// Finds, in the selected chapter, the mission whose name equals the level's position within
	/// its chapter. From it, it takes the conversation whose GameState matches levelStatus. The
	/// break leaves only the inner loop, so a later mission with the same name overwrites cC.
	/// </summary>
	public bool checkDialog()
	{
		bool result = false;
		if(Chapters == null)
			return result;
		
		foreach (pl.belrabex.vamptale.models.Mission mis in this.Chapters[nrchap].Missions) 
		{
			if(!string.IsNullOrEmpty(mis.Name))
			{
				// Integer division turns the global level index into a 1-based index within the
				// chapter. With a chapter size of 10, level 13 gives 13 - 12/10*10 = 3, and level
				// 20 gives 20 - 19/10*10 = 10.
				if(string.Compare(mis.Name, (Application.loadedLevel - (Application.loadedLevel - 1)/ DataConst.CHAPTERS_SIZE * DataConst.CHAPTERS_SIZE).ToString()) == 0)
				{
					foreach(Conversation c in mis.Conversations)
					{
						
						if(c.GameState == levelStatus)
						{
							cC = c;
							result = true;
							break;
						}
					}
				}
			}
		}
		return result;
	}
	/// <summary>
	/// Zeroes both fade timers so the next statement waits and fades in again. It also clears the
	/// text and hides the name labels.
	/// </summary>
	private void resetAppear()
	{
		fadeBufChar = 0;
		appearBuf = 0;
		foreach(Transform t in transform){
			lol.text = null;
			rightNameGT.color = centerNameGT.color = leftNameGT.color = new Color(1, 0.82f, 0.227f, 0);
		}
	}
	// Update is called once per frame
	void Update()
	{
		if(levelStatus != LevelEventManager.LevelStatus)
		{
			levelStatus = LevelEventManager.LevelStatus;
			//do dialog
			if(checkDialog())
			{
				// After a restart, a failure conversation is skipped and only the tutorial check
				// runs.
				if(!(GlobalVariables.wasRestart == true && levelStatus == LevelStatus.LevelFailure)){
					if(levelStatus == LevelStatus.LevelFailureNewMissionPart)
					{
						dialogWait = true;
					}
					else{
						startDialog();
					}
				}
				else
				{
					toTutorial();
					PackManager.Instance.blockMusic = false;
				}
			}
			else
			{
				toTutorial();
				PackManager.Instance.blockMusic = false;
			}
				
			
			
		}
		
		
		if(dodialog)
		{
			// Background swap: fade everything out over appear seconds, then load the waiting
			// statement. With appear 0, changeBuf starts at 0 and the swap happens at once, so the
			// division is never reached.
			if(changing == true)
			{
				if(changeBuf > 0)
				{
					changeBuf -= Time.deltaTime;
					renderer.material.color = new Color(1, 1, 1, changeBuf / appear);
					
					lol.text = null;
					Functions.setAlpfaInChilds(transform, changeBuf / appear);
					rightNameGT.color = centerNameGT.color = leftNameGT.color = new Color(1, 0.82f, 0.227f, changeBuf / appear);
				}
				else
				{
					// nextDialog runs while changing is still true, so checkChange skips and the
					// statement is loaded instead of starting another swap.
					nextDialog();
					changing = false;
					resetAppear();
					// The new background was stored on fadeBackground by checkChange.
					renderer.material.mainTexture = fadeBackground.renderer.material.mainTexture;
					renderer.material.color = new Color(1, 1, 1, 1);
				}
			}
			else if(fadeBufChar < fade)
			{
				if(appearBuf < appear)
				{
					appearBuf += Time.deltaTime;
					rightNameGT.color = centerNameGT.color = leftNameGT.color = new Color(1, 0.82f, 0.227f, 0);
				}
				else
				{
					fadeBufChar += Time.deltaTime;
					Functions.setAlpfaInChilds(transform, fadeBufChar / fade);
					rightNameGT.color = centerNameGT.color = leftNameGT.color = new Color(1, 0.82f, 0.227f, fadeBufChar/fade);
				}
			}
			else
			{
				if(currentCharNumber < dialog.Length)
				{
					// At most one character is revealed per frame. At 36 per second and 60 fps
					// about 0.6 accrues per frame, so one character shows roughly every other
					// frame.
					charNumberBuf += displaySpeed * Time.deltaTime;
					if(charNumberBuf >= 1)
					{
						charNumberBuf -= 1;
						// The typing sound retriggers on every eighth character (0, 8, 16, ...),
						// re-reading the volume so a changed setting applies mid-dialog.
						if(currentCharNumber % 8 == 0)
						{
							 SFX_volume = PlayerPrefs.GetFloat("SFX_VOL", SFX_volume);
							gameObject.GetComponent<Audio>().loop(0,SFX_volume);
						}
						currentCharNumber++;
					}
				}
				else
				{
					gameObject.GetComponent<Audio>().stopLoop();
				}
				
				foreach(Transform t in transform){
					convertDialog();
					lol.text = dialogBuf;
				}
			}
		}
	}
	
	/// <summary>
	/// cC must already be set by checkDialog, because nextDialog reads it. Portraits start fully
	/// transparent and the music is blocked until closeDialog.
	/// </summary>
	public void startDialog()
	{
		
		dodialog = true;
		nextDialog();
		setDefBackground();
		setDialogPos();
		Functions.setAlpfaInChilds(transform, 0);
		rightNameGT.color = centerNameGT.color = leftNameGT.color = new Color(1, 0.82f, 0.227f, 0);
		PackManager.Instance.blockMusic = true;
	}
	
	/// <summary>
	/// Rebuilds the revealed text from scratch, word-wrapping at spaces. The look-ahead reads the
	/// whole statement, unrevealed letters included, so a word is placed on its final line before
	/// it starts typing.
	/// </summary>
	public void convertDialog()
	{
		dialogBuf = null;
		int enterCount = 0;
		for(int i = 0; i < currentCharNumber; i++)
		{
			//enter after space
			if(dialog[i] == spaceString[0] && i != dialog.Length-1){
				int bufI = 1;
				while(dialog[i+bufI] != spaceString[0] && i+bufI < dialog.Length-1){
					bufI++;
				}
				// bufI is the distance to the next space or to the end. With enterDelay 50, a line
				// of 45 characters and a 7-letter word next, bufI is 8, and 53 > 50 starts a new
				// line.
				if(enterCount + bufI > enterDelay){
					dialogBuf += enterString;
					enterCount = 0;
				}
			}
			//writing one letter to buffor
			if(enterCount != 0 || i == 0){
				dialogBuf += dialog[i];
			}
			enterCount++;
		}
	}
	
	/// <summary>
	/// Skip input. A single press completes any pending fade-in and reveals the rest of the text;
	/// once the text is complete, the next press moves to the next statement. It is ignored during
	/// a background swap.
	/// </summary>
	public void tabSpam()
	{
		if(changing == false)
		{
			if(fadeBufChar < fade)
			{
				fadeBufChar = fade;
				appearBuf = appear;
				Functions.setAlpfaInChilds(transform, 1);
				rightNameGT.color = centerNameGT.color = leftNameGT.color = new Color(1, 0.82f, 0.227f, 1);
			}
			if(dialog.Length == currentCharNumber)
			{
				csi++;
				nextDialog();
			}
			else
			{
				currentCharNumber = dialog.Length;
			}
		}
	}
	
	/// <summary>
	/// Returns the second-to-last segment of a slash-separated path. For "Characters/knight/angry",
	/// the first slash from the end sets pathLenght to 17 and the one at index 10 returns
	/// Substring(11, 6) = "knight". With fewer than two slashes after index 0 it returns null.
	/// </summary>
	private string getNameFromPath(string path){
		int diff = 2;
		int pathLenght = path.Length - 1;
		for(int i = path.Length - 1; i > 0; i--){
			if(path.Substring(i,1) == "/"){
				diff--;
				if(diff == 0){
					return path.Substring(i+1,pathLenght - i - 1);
				}
				pathLenght = i;
			}
		}
		return null;
	}
	
	/// <summary>
	/// The name mesh and its parent are shown or hidden together.
	/// </summary>
	private void setRendererToParent(Transform t, bool enable){
		t.renderer.enabled = enable;
		t.parent.renderer.enabled = enable;
	}
	
	/// <summary>
	/// Turns a portrait folder key into the display name for the current language; unknown keys
	/// give an empty label.
	/// </summary>
	private string getCharacterName(string key){
		if(Names.ContainsKey(key)){
			if(language == "Japanese"){
				return NamesJP[key];
			}
			else if(language == "Russian"){
				return NamesRU[key];
			}
			else if(language == "Chinese"){
				return NamesCN[key];
			}
			return Names[key];
		}
		else return string.Empty;
	}
	
	/// <summary>
	/// Looks for a DialogChanger on this object whose 1-based statement number (csi + 1) and level
	/// status match. If one is found, it queues that background and starts the fade-out. Returning
	/// true makes nextDialog defer loading until Update finishes the swap.
	/// </summary>
	bool checkChange()
	{
		if(!changing){
			foreach (DialogChanger component in transform.GetComponents<DialogChanger>())
			{
				if(component.convStarted == csi + 1 && levelStatus == component.levelStatus)
				{
					fadeBackground.renderer.material.mainTexture = component.background;
					changing = true;
					changeBuf = appear;
					return true;
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// Loads statement csi: its text, which name label is shown for the speaker, and each slot's
	/// portrait texture, name and facing. Past the last statement it closes the dialog. Fade timers
	/// are not reset here, so later statements appear without fading in unless a background swap
	/// ran.
	/// </summary>
	public void nextDialog()
	{
		if(checkChange()){
			return;
		}
		if(csi < cC.ConversationStatements.Count)
		{
			currentCharNumber = 0;
			dialog = cC.ConversationStatements[csi].Text;
			
			setRendererToParent(leftName.transform, false);
			setRendererToParent(rightName.transform, false);
			setRendererToParent(centerName.transform, false);
			leftNameGT.enabled = centerNameGT.enabled = rightNameGT.enabled = false;
			switch(cC.ConversationStatements[csi].ConversationStages[cst].TalkingCharacter)
			{
				case WpfModels.CharacterPosition.Left:
				setRendererToParent(leftName.transform, true);
				leftNameGT.enabled = true;
				break;
				case WpfModels.CharacterPosition.Center:
				setRendererToParent(centerName.transform, true);
				centerNameGT.enabled = true;
				break;
				case WpfModels.CharacterPosition.Right:
				setRendererToParent(rightName.transform, true);
				rightNameGT.enabled = true;
				break;
			}
			foreach(Transform t in transform){
				switch(t.name){
					case "LeftCharacter":
					// A slot with no emotion is hidden. An emotion with no texture path leaves the
					// slot as it was.
					if(cC.ConversationStatements[csi].ConversationStages[cst].LeftCharacterSelectedEmotion != null){
						if(cC.ConversationStatements[csi].ConversationStages[cst].LeftCharacterSelectedEmotion.LeftTextureUnityFileNamePath != null){
							t.renderer.enabled = true;
							t.renderer.material.mainTexture = Resources.Load(cC.ConversationStatements[csi].ConversationStages[cst].LeftCharacterSelectedEmotion.LeftTextureUnityFileNamePath.Replace('\\', '/')) as Texture;
							leftNameGT.text = getCharacterName(getNameFromPath(cC.ConversationStatements[csi].ConversationStages[cst].LeftCharacterSelectedEmotion.LeftTextureUnityFileNamePath.Replace('\\', '/')));
							if(cC.ConversationStatements[csi].ConversationStages[cst].LeftCharacterSelectedEmotion.LeftTextureHorizontalFlipped){
								// Facing is set by the sign of the x scale while keeping its size,
								// so repeated flips do not shrink the portrait.
								t.localScale = new Vector3(-Mathf.Abs(t.localScale.x),t.localScale.y, t.localScale.z);
							}
							else {
								t.localScale = new Vector3(Mathf.Abs(t.localScale.x),t.localScale.y, t.localScale.z);
							}
						}
					}
					else{
						t.renderer.enabled = false;
					}
					break;
					case "CenterCharacter":
					if(cC.ConversationStatements[csi].ConversationStages[cst].CenterCharacterSelectedEmotion != null){
						if(cC.ConversationStatements[csi].ConversationStages[cst].CenterCharacterSelectedEmotion.CenterTextureUnityFileNamePath != null){
							t.renderer.enabled = true;
							t.renderer.material.mainTexture = Resources.Load(cC.ConversationStatements[csi].ConversationStages[cst].CenterCharacterSelectedEmotion.CenterTextureUnityFileNamePath.Replace('\\', '/')) as Texture;
							centerNameGT.text = getCharacterName(getNameFromPath(cC.ConversationStatements[csi].ConversationStages[cst].CenterCharacterSelectedEmotion.CenterTextureUnityFileNamePath.Replace('\\', '/')));
							if(cC.ConversationStatements[csi].ConversationStages[cst].CenterCharacterSelectedEmotion.CenterTextureHorizontalFlipped){
								t.localScale = new Vector3(-Mathf.Abs(t.localScale.x),t.localScale.y, t.localScale.z);
							}
							else{
								t.localScale = new Vector3(Mathf.Abs(t.localScale.x),t.localScale.y, t.localScale.z);
							}
						}
					}
					else{
						t.renderer.enabled = false;
					}
					break;
					case "RightCharacter":
					if(cC.ConversationStatements[csi].ConversationStages[cst].RightCharacterSelectedEmotion != null){
						if(cC.ConversationStatements[csi].ConversationStages[cst].RightCharacterSelectedEmotion.RightTextureUnityFileNamePath != null){
							t.renderer.enabled = true;
							t.renderer.material.mainTexture = Resources.Load(cC.ConversationStatements[csi].ConversationStages[cst].RightCharacterSelectedEmotion.RightTextureUnityFileNamePath.Replace('\\', '/')) as Texture;
							rightNameGT.text = getCharacterName(getNameFromPath(cC.ConversationStatements[csi].ConversationStages[cst].RightCharacterSelectedEmotion.RightTextureUnityFileNamePath.Replace('\\', '/')));
							if(cC.ConversationStatements[csi].ConversationStages[cst].RightCharacterSelectedEmotion.RightTextureHorizontalFlipped){
								t.localScale = new Vector3(-Mathf.Abs(t.localScale.x),t.localScale.y, t.localScale.z);
							}
							else{
								t.localScale = new Vector3(Mathf.Abs(t.localScale.x),t.localScale.y, t.localScale.z);
							}
						}
					}
					else{
						t.renderer.enabled = false;
					}
					break;
				}
			}
		
		}
		else
		{
			closeDialog();
		}
	}
	
	/// <summary>
	/// Moves the overlay back to z -22 and returns the GUI to the HUD. Music resumes unless the
	/// level is waiting on a new mission part.
	/// </summary>
	public void closeDialog()
	{
		resetAppear();
		gameObject.GetComponent<Audio>().stopLoop();
		eraseDialogData();
		GameObject.FindWithTag("MainCamera").GetComponent<LevelGUIManager>().GUIBlock = false;
		transform.position = new Vector3(cam.transform.position.x,cam.transform.position.y,-22);
		GameObject.FindWithTag("MainCamera").GetComponent<LevelGUIManager>().GUIStatus = GUIStatus.HUD;
		if(LevelEventManager.LevelStatus != LevelStatus.LevelFailureNewMissionPart)
		{
			PackManager.Instance.audio.Play();
			PackManager.Instance.blockMusic = false;
		}
		toTutorial();
	}
	
	/// <summary>
	/// Clears the conversation and index, so another dialog needs checkDialog to run again before
	/// startDialog.
	/// </summary>
	public void eraseDialogData()
	{
		dialog = null;
		currentCharNumber = 0;
		csi = 0;
		cC = null;
		dodialog = false;
	}
	
	private void setDefBackground()
	{
		if(defTex != null)
		{
			renderer.material.mainTexture = defTex;
		}
	}
	
	/// <summary>
	/// Opens the menu for a tutorial only after a failure in a tutorial level, without a restart,
	/// and with tutorials switched on.
	/// </summary>
	private void toTutorial()
	{
		if(TutorialsInLevel.isTutorial(Application.loadedLevel) && levelStatus == LevelStatus.LevelFailure && !GlobalVariables.wasRestart && Tutorials_switch == 1)
		{
			LevelGUIManager.Instance.GUIStatus = GUIStatus.Menu;
		}
	}
	
}
