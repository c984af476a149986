/*
 * Draws a modal confirm dialog with Unity's immediate-mode GUI while onAskWindow is true. Callers
 * set onAskWindow and then askStatus. The askStatus setter reads the "language" PlayerPrefs key at
 * that moment and picks the localized prompt. Start resolves and saves the language, loads the SFX
 * volume and lays out the dialog rectangles once from the screen size. The accept button quits the
 * application for Escape, or for Erase deletes per-level progress keys, resets on-screen counters
 * and closes the dialog. The abort button just closes it. Both the abort and the Erase paths turn
 * off the grayscale camera effect that drawing turns on.
 */
using UnityEngine;




public class AskMenu : MonoBehaviour {
    
    /// <summary>
    /// OnGUI draws the dialog only while this is true; returnToMenu sets it back to false.
    /// </summary>
    public bool					onAskWindow = false;
    public GUIStyle				HUD_Square_Style;    
    
    //ASK WINDOW CONST
    private const float			AW_WID = 1.0f;
    private const float			AW_HEI = 1.0f;
    /// <summary>
    /// Sizes are fractions of screen height: the text area is a square 0.8 of the height on a side.
    /// </summary>
    private const float			AW_TXT_HEI = 0.8f;
    /// <summary>
    /// Each button is a square 0.18 of the screen height on a side.
    /// </summary>
    private const float			AW_BUT_WID = 0.18f;
	
    //---LANGUAGE---
    private string              language;
    /// <summary>
    /// Stays 0, the English row, when the stored language matches no entry of LanguageNameArray.
    /// </summary>
    private int                 LanguageArrayIndex = 0;
    /// <summary>
    /// Entries are compared with the stored "language" string, which Start fills from
    /// Application.systemLanguage.ToString(). Their order is the row order of langSpecificText.
    /// </summary>
    private string[] LanguageNameArray = new string[]
    {
        "English",
        "Polish",
        "Russian",
        "German",
        "French",
        "Spanish",
        "Japanese",
        "Chinese"
    };

    /// <summary>
    /// Rows follow LanguageNameArray order. Column 0 is the exit prompt and column 1 the reset
    /// warning; some entries use rich-text color tags.
    /// </summary>
    private string[,]           langSpecificText = new string[,] 
	{
        {
            "Exit game?",
            "Resetting game data will <color='#800000'>reset all progress</color>."
        },
        
        {
            "Wyjść z gry?",
            "Zresetowanie danych spowoduje <color='#800000'>usunięcie postępu w grze</color>."
        },

        {
            "Выйти из игры?",
             "Сброс данных удалит прогресс в игре."
        },
        {
            "Das Spiel verlassen?",
            "Der Neustart führt zum Löschen des Spielfortschritts."
        },

        {
            "Quitter le jeu ?",
            "La réinitialisation des données fera supprimer les progrès dans le jeu."
        },
        {
            "¿Dejar el juego?",
            "El reset de datos anulara el desarrollo del juego."
        },
        {
            "ゲームを終了しますか?",
            "データをリセットすると、ゲームの進行状況が失われます。"
        },
        {
            "离开游戏?",
            "重置数据将会丢失游戏进度。"
        }

    };

	#region low-music
    private float SFX_volume;
	#endregion low-music
	
    #region ASK_WINDOW_LABEL_TEXTURES
    
    public Texture              awLabelTex;
    public Texture              acceptTex;
    public Texture              abortTex;
	
	public Font					fontDefault;
	public Font					fontRU;
    
    #endregion
    
    #region ASK_WINDOW_POSITION_SIZE
    
    public Color				FontColor;
    
    private Rect				awLabRect;
    private Rect				awTxtRect;
    private string				awText;
    
    #endregion

    void Start()
    {
        // On first run the system language name is saved as the preference; for example
        // SystemLanguage.German is stored as "German".
        if(language == string.Empty || !PlayerPrefs.HasKey("language"))
        {
        	language = Application.systemLanguage.ToString();
            PlayerPrefs.SetString("language",language);
        }
        else
        {
            language = PlayerPrefs.GetString("language");
        }

        // A linear scan; when nothing matches, the index keeps its earlier value.
        for (int i = 0; i < LanguageNameArray.Length; i++)
        {
            if(language == LanguageNameArray[i])
            {
                LanguageArrayIndex = i;
            }
        }
		
        // Falls back to half volume when no SFX volume has been saved.
        if (!PlayerPrefs.HasKey("SFX_VOL"))
        {
            //default
            SFX_volume = 0.5f;
        }
        else
        {
            SFX_volume = PlayerPrefs.GetFloat("SFX_VOL");
        }
		
        // The layout is computed once here, so a later change in screen size does not move the
        // dialog.
        awIni();
    }

    void OnGUI()
    {
        if(onAskWindow)
        {
            askWindow();
        }
    }

    AskStatus	askStatus_;

        //PROPERTIES
    public AskStatus askStatus
    {
        get
        {
            return askStatus_;
        }
        set
        {
            switch(value)
            {
                case AskStatus.Escape:

                    // Re-reading the preference here picks up a language change made after Start.
                    // It also updates the field that askWindow uses to choose a font.
                    language = PlayerPrefs.GetString("language");
                    for (int i = 0; i < LanguageNameArray.Length; i++)
                    {
                        if(language == LanguageNameArray[i])
                        {
                            LanguageArrayIndex = i;
                        }
                    }
                    
                    // Escape shows column 0, the exit prompt. A status other than Escape or Erase
                    // leaves awText unchanged but is still stored.
                    awText = langSpecificText[LanguageArrayIndex, 0];
                    break;
    
                case AskStatus.Erase:

                    language = PlayerPrefs.GetString("language");
                    for (int i = 0; i < LanguageNameArray.Length; i++)
                    {
                        if(language == LanguageNameArray[i])
                        {
                            LanguageArrayIndex = i;
                        }
                    }

                    // Erase shows column 1, the progress-reset warning.
                    awText = langSpecificText[LanguageArrayIndex, 1];
                    break;

            }

            askStatus_ = value;
        }
    }
    
    //---------------------------------------

    protected void awIni()
    {
        // A square of side AW_WID × height, centered on screen. At 1920×1080 it is 1080×1080 at
        // x=420, y=0.
        awLabRect = new Rect((Screen.width - AW_WID * Screen.height)/2,(Screen.height - AW_WID*Screen.height)/2,AW_WID*Screen.height,AW_WID*Screen.height);
        // The text square is centered on the label and then moved to the label's top. At 1080p it
        // ends up 864×864 at x=528, y=0.
        awTxtRect = new Rect((Screen.width - AW_WID * Screen.height)/2,(Screen.height - AW_WID*Screen.height)/2,AW_TXT_HEI * Screen.height,AW_TXT_HEI*Screen.height);
        awTxtRect.center = awLabRect.center;
        awTxtRect.y = (Screen.height - AW_WID*Screen.height)/2;
        
        
    }
    
    protected void askWindow()
    {
    	// Russian uses fontRU, and Russian, Japanese and Chinese get the smaller size height/18.
    	// At 1080 that is 60, against 77 (1080/14, integer division) for the rest.
    	if(language == "Russian")
			{
				GUI.skin.label.font = fontRU;
				GUI.skin.label.fontSize = Screen.height / 18;
			}
			else if (language == "Japanese" || language == "Chinese")
			{
				GUI.skin.label.font = fontDefault;
				GUI.skin.label.fontSize = Screen.height / 18;
			}
			else
			{
				GUI.skin.label.font = fontDefault;
				GUI.skin.label.fontSize = Screen.height / 14;
			}
        GUI.skin.label.alignment = TextAnchor.MiddleCenter;
        GUI.contentColor = FontColor;
        GUI.DrawTexture(awLabRect,awLabelTex,ScaleMode.ScaleAndCrop);
		
		GUI.Label(awTxtRect,awText);
        
        // Turned on every frame the dialog draws, which requires a GrayscaleEffect on the main
        // camera.
        Camera.main.gameObject.GetComponent<GrayscaleEffect>().enabled = true;
        
        // The buttons have empty content in HUD_Square_Style. Their icon textures are drawn after
        // them so the icons appear on top.
        if(GUI.Button(awButRect(0), string.Empty, HUD_Square_Style))
        {
            GetComponent<Audio>().play(0, SFX_volume);
		    switch(askStatus)
		    {
			    case AskStatus.Escape:
			   
			        finish();
			        break;
			    case AskStatus.Erase:
			    
			    	// Clears the per-level keys of every level.
			    	for(int i = 0; i < DataConst.NUMBER_OF_LEVELS; i++)
			    	{
			    	    PlayerPrefs.DeleteKey("numberofgarlic" + i);
			    	    PlayerPrefs.DeleteKey("checkpoint" + i);
			    	    PlayerPrefs.DeleteKey("checkanim" + i);
                        PlayerPrefs.DeleteKey("skip" + i);
			    	}

                    

			        Camera.main.gameObject.GetComponent<GrayscaleEffect>().enabled = false;
    
                

			        // Resets the scene's counter labels to their zero-progress texts. Objects with
			        // these tags and TextMesh components must exist in the scene.
			        GameObject.FindGameObjectWithTag("garlicCount1").GetComponent<TextMesh>().text = "0/30";
			        GameObject.FindGameObjectWithTag("garlicCount2").GetComponent<TextMesh>().text = "0/90";
			        GameObject.FindGameObjectWithTag("garlicCount3").GetComponent<TextMesh>().text = "0/160";
        
    	            GameObject.FindGameObjectWithTag("checkpointInfo").GetComponent<TextMesh>().text = "20";
    	            GameObject.FindGameObjectWithTag("garlicInfo").GetComponent<TextMesh>().text = "0";

			        // Only hides the dialog; askStatus keeps its value until a caller sets it
			        // again.
			        returnToMenu();
			        break;
		    }
        }
        GUI.DrawTexture(awButRect(0),acceptTex,ScaleMode.ScaleAndCrop);

        if(GUI.Button(awButRect(1),string.Empty, HUD_Square_Style))
        {
            GetComponent<Audio>().play(0, SFX_volume);
		    Camera.main.gameObject.GetComponent<GrayscaleEffect>().enabled = false;
		    returnToMenu();
        }
        GUI.DrawTexture(awButRect(1),abortTex,ScaleMode.ScaleAndCrop);
    }
    
    protected Rect awButRect(int i)
    {
        // Places two squares of side b inside the label with equal gaps g = (W − 2b)/3, at x =
        // labelX + g(i+1) + b·i. At 1080p, b=194.4 and g=230.4, so i=0 gives x=650.4, i=1 gives
        // x=1075.2, and y=615.6 for both.
        return new Rect(awLabRect.x + (((awLabRect.width - AW_BUT_WID * 2 * Screen.height)) / 3) * (i + 1) + AW_BUT_WID * Screen.height * i, 
                        awLabRect.y + 0.57f * Screen.height,
                        AW_BUT_WID * Screen.height,
                        AW_BUT_WID * Screen.height);
    }
    
    protected void finish()
    {
        Application.Quit();
    }
    
    protected void returnToMenu()
    {
	    onAskWindow = false;
    }
    
}
