/*
 * Builds and moves the grid of fixed bubbles for three modes: Arcade and Puzzle parse the current
 * level's text into rows, while Survivor makes random rows from percentage bands that grow with
 * NivelSurvivor. Initialize must run first; it caches the managers, builds rows with AddRow and
 * then fills fixedBubbles by a tag search, because AddRow does not add to that list. Update lowers
 * the grid in Arcade and Survivor, steps Puzzle down every eight shots, and in Survivor adds rows
 * and raises the level on timers. After a shot, CheckForObjectsFall either clears the marks or
 * bursts the marked bubbles, drops unattached ones and rebuilds the colour list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelController : MonoBehaviour {
	
	public GameObject BubblePrefab;
	
	private GameManager gameManager;
	private BoardController boardController;
	
	private List<string> colorsInGame;
	private string currentObjectName = string.Empty;
	/// <summary>
	/// Count of bubbles marked in the current match check; CheckForObjectsFall bursts only at 3 or
	/// more, or at 4 or more while isBurstReforced is set.
	/// </summary>
	private int burstCounter;
	private bool isBurstReforced;

	/// <summary>
	/// El último componente en controlar si se debe dar la derrota
	/// </summary>
	private float velocityDown = Constants.LEVEL_DOWN_STANDARD;

	#region Arcade
	private int numRowsInLevel;
	private int numRowsToShow;
	/// <summary>
	/// Bubbles of the current top row, indexed by column; FallDisconnectedObjects starts its
	/// connection trace only from these, and every AddRow call with firstRow true replaces the
	/// whole array.
	/// </summary>
	public Bubble[] topRowObjects;
	/// <summary>
	/// Rebuilt from all objects tagged BubbleFixed by GetBubbleFixedList; RemoveFixedBubble also
	/// strips destroyed entries, and reaching zero ends the game or, in Survivor, forces a level
	/// change.
	/// </summary>
	public List<Bubble> fixedBubbles;

	public List<Bubble> airBubbles;
	public bool isAirBubble;

	private bool isDownQuick = false;
	/// <summary>
	/// Target world y for a quick descent; once the grid reaches it, Update restores the standard
	/// speed.
	/// </summary>
	private float topeDownQuick = 0;

	public float posYPrimeraFila;
	/// <summary>
	/// Public and set from outside; 10000 means nothing has been recorded since
	/// FallDisconnectedObjects last reset it.
	/// </summary>
	public float PosYLastBubble;
	/// <summary>
	/// Lowest local y of any placed bubble, lowered by the same amount as the grid each frame and
	/// reset to 10000 in FallDisconnectedObjects; Update compares it with two thresholds to toggle
	/// the birds.
	/// </summary>
	public float PosYRealLastBubble = 10000;
	/// <summary>
	/// Number of non-empty rows added so far; AddRow uses it for both the row height and the
	/// half-gap stagger.
	/// </summary>
	private int fila;
	#endregion

	#region Survivor
	public int NivelSurvivor;
	private float tiempoSurvivorNivel;
	private float tiempoSurvivorCambioNivel;
	private float tiempoSurvivorLinea;
	private float tiempoLineaNueva;

	/// <summary>
	/// Flipped after every generated row, so Survivor rows alternate between 10 and 9 entries.
	/// </summary>
	private bool IsFila10Bolas;

	//Valor: PORCENTAJES
	private float Porc_Especiales;
	private float Porc_Normales;
	private float Porc_Reforzadas;
	private float Porc_Espacios;
	private float Porc_Multi;
	private float Porc_Obstaculo;
	private float Porc_Goma;

	//Valor: NUMERO
	private float Numero_Colores;
	private float Numero_Lineas;
	#endregion

	#region Públicos
	public int numBurstSeguidos;
	public int numShotsToDown;
	#endregion

	#region Cacheados
	private Transform topBox;
	#endregion
	
	public void Initialize() {
		gameManager = GameManager.Instance;
		boardController = gameManager.GameplayManager.BoardController;
		topBox = gameManager.GameplayManager.BoardController.TopBox.transform;

		// Sentinel meaning no lowest-bubble position is pending, so FallDisconnectedObjects skips
		// the quick descent.
		PosYLastBubble = 10000;
		
		LoadInitialLevel();
		// AddRow instantiates bubbles but never adds them to fixedBubbles, so the list is filled
		// here by tag.
		GetBubbleFixedList();
	}

	private void LoadInitialLevel()
	{
		colorsInGame = new List<string>();
		gameManager.GameplayManager.StrikerController.porcDestructivas = Constants.PORC_INICIAL_DESTRUCTIVAS;

		//Cargamos las filas del nivel
		if (gameManager.ActualMode != Structs.ModeTypes.Survivor) {
			// ActualLevel is 1-based. Each text line is one row whose entries are separated by two
			// spaces.
			string[] rows = gameManager.LevelsInWorld[gameManager.ActualLevel - 1].Split('\n');
			numRowsInLevel = rows.Length;
			if (gameManager.ActualMode == Structs.ModeTypes.Arcade) {
				numRowsToShow = Constants.MIN_NUM_LINES_ARCADE;
			} else if (gameManager.ActualMode == Structs.ModeTypes.Puzzle) {
				numRowsToShow = numRowsInLevel;
			}

			// Rows are placed bottom-up because y grows with fila, so the text is walked in
			// reverse; fila only advances for non-empty rows, so the last one added, the first
			// line of text, is flagged as the top row.
			foreach (string row in System.Linq.Enumerable.Reverse(rows)) {
				if (fila == rows.Length - 1) {
					AddRow(row, true);
				} else {
					AddRow(row, false);
				}
			}
		//Cargamos el modo Survivor.
		} else {
			NivelSurvivor = gameManager.CheckpointLevelSurvivor;

			tiempoSurvivorNivel = 0;
			tiempoSurvivorCambioNivel = Constants.SEGUNDOS_POR_LEVEL_SURVIVOR; 

			tiempoSurvivorLinea = 0;

			// Each value is its initial constant plus one step per level above the first, so at
			// NivelSurvivor 1 every value equals its initial constant; Update keeps adding the
			// same steps on later levels.
			Porc_Especiales = Constants.PORC_INICIAL_ESPECIALES + (Constants.PORC_AUMENTO_ESPECIALES * (NivelSurvivor - 1));
			Porc_Normales = Constants.PORC_INICIAL_NORMALES + (Constants.PORC_AUMENTO_NORMALES * (NivelSurvivor - 1));
			Porc_Reforzadas = Constants.PORC_INICIAL_REFORZADAS + (Constants.PORC_AUMENTO_REFORZADAS * (NivelSurvivor - 1));
			Porc_Espacios = Constants.PORC_INICIAL_ESPACIOS + (Constants.PORC_AUMENTO_ESPACIOS * (NivelSurvivor - 1));
			Porc_Multi = Constants.PORC_INICIAL_MULTI + (Constants.PORC_AUMENTO_MULTI * (NivelSurvivor - 1));
			Porc_Obstaculo = Constants.PORC_INICIAL_OBSTACULO + (Constants.PORC_AUMENTO_OBSTACULO * (NivelSurvivor - 1));
			Porc_Goma = Constants.PORC_INICIAL_GOMA + (Constants.PORC_AUMENTO_GOMA * (NivelSurvivor - 1));
			Numero_Colores = Constants.COLORES_INICIALES + (NivelSurvivor / Constants.COLORES_AUMENTO_CADA_LEVEL);
			Numero_Lineas = Constants.LINEAS_POR_LEVEL_INICIAL + (Constants.LINEAS_POR_LEVEL_AUMENTO * (NivelSurvivor - 1));

			tiempoLineaNueva = Constants.SEGUNDOS_POR_LINEA_INICIAL + (Constants.SEGUNDOS_POR_LINEA_AUMENTO * (NivelSurvivor - 1));

			gameManager.GameplayManager.StrikerController.porcDestructivas = Constants.PORC_INICIAL_DESTRUCTIVAS + (Constants.PORC_AUMENTO_DESTRUCTIVAS * (NivelSurvivor - 1));

			IsFila10Bolas = true;

			// Builds four rows, then a fifth flagged as top row with esUltima set, which limits
			// its specials to M.
			for (int i = 1; i <= 4; i++) {
				bool esImpar = (i % 2) == 1;
				AddRow(GenerarFilaSurvivor(esImpar, false), false);
				IsFila10Bolas = !IsFila10Bolas;
			}
			AddRow(GenerarFilaSurvivor(true, true), true);
			IsFila10Bolas = !IsFila10Bolas;

			PintarScore();
		}
	}
	
	/// <summary>
	/// Parses one row and places one bubble per entry, with "-" kept as an empty column that still
	/// advances col. Each bubble is named Ball_ plus its code, which UpdateColorsInGame later
	/// splits on the underscore.
	/// </summary>
	private void AddRow(string row, bool firstRow) {
		if (!string.IsNullOrEmpty(row)) {
			int col = 0;
			float xGap = 0;
			
			string[] bubbles = row.Split(new string[]{"  "}, System.StringSplitOptions.RemoveEmptyEntries);
			if (firstRow) {
				topRowObjects = new Bubble[bubbles.Length];
			}
			// Even rows start half a gap in and odd rows a full gap, giving the stagger; with
			// ObjectGap 40 and MaxX 200, column 0 lands at x -180 on even rows and -160 on odd
			// rows, and column 2 of an even row at -100.
			if (fila%2 == 0) {
				xGap = boardController.ObjectGap/2;
			} else {
				xGap = boardController.ObjectGap;
			}
			foreach (string bubble in bubbles) {
				string colourSelected = bubble;
				if (!colourSelected.Equals("-")) {
					// Only the digit codes get the colour-blind suffix; letter codes keep their
					// own names.
					if (bubble.Equals("0") || bubble.Equals("1") || bubble.Equals("2") || 
					    bubble.Equals("3") || bubble.Equals("4") || bubble.Equals("5") || 
					    bubble.Equals("6") || bubble.Equals("7")) {
						if(gameManager.ColorBlind) {
							colourSelected += "_cb";
						}
					}
					
					GameObject obj = Instantiate(BubblePrefab, Vector3.zero, Quaternion.identity) as GameObject;
					obj.tag = "BubbleFixed";
					obj.name = "Ball_" + colourSelected;
					obj.transform.parent = gameObject.transform;
					obj.SendMessage("ChangeColor",colourSelected);
					
					obj.GetComponent<Bubble>().myCollider.radius = Constants.RADIUS_BUBBLE;
					
					float xPos = -boardController.MaxX + xGap + (col * boardController.ObjectGap);
					float yOff = 0;
					
					// The base height sits above the threshold line by 3 row gaps in Puzzle, 9 in
					// Arcade and 11 in Survivor; each further row is one RowGap higher.
					if (gameManager.ActualMode == Structs.ModeTypes.Puzzle) {
						yOff = boardController.ThresoldLineTransform.localPosition.y + (boardController.RowGap * 3);
					} else if (gameManager.ActualMode == Structs.ModeTypes.Arcade) {
						yOff = boardController.ThresoldLineTransform.localPosition.y + (boardController.RowGap * 9);
					} else {
						yOff = boardController.ThresoldLineTransform.localPosition.y + (boardController.RowGap * 11);
					}

					float yPos = yOff + (boardController.RowGap * fila);
					obj.transform.localPosition = new Vector3(xPos, yPos, 0);

					//Generamos el efecto del fade in
					StartCoroutine( FadeInBubble(obj.GetComponent<tk2dSprite>()) );
					
					if (firstRow) {
						topRowObjects[col] = obj.GetComponent<Bubble>();
						// The top box follows the top row, 35 units above it in world space.
						topBox.position = new Vector3(topBox.position.x,
						                                         obj.transform.position.y + 35,
						                                         topBox.position.z);

						posYPrimeraFila = obj.transform.localPosition.y;
					}

					if (yPos < PosYRealLastBubble) {
						PosYRealLastBubble = yPos;
					}

					#region Cargamos si es especial o no
					// Letter codes map onto the digits 0 to 7, so a letter bubble and its digit
					// counterpart count as one entry in colorsInGame.
					if (bubble.Equals("b")) {
						colourSelected = "0";
					} else if (bubble.Equals("r")) {
						colourSelected = "1";
					} else if (bubble.Equals("z")) {
						colourSelected = "2";
					} else if (bubble.Equals("a")) {
						colourSelected = "3";
					} else if (bubble.Equals("n")) {
						colourSelected = "4";
					} else if (bubble.Equals("p")) {
						colourSelected = "5";
					} else if (bubble.Equals("v")) {
						colourSelected = "6";
					} else if (bubble.Equals("g")) {
						colourSelected = "7";
					}
					
					if (colourSelected.Equals("0") || colourSelected.Equals("1") || colourSelected.Equals("2") || 
					    colourSelected.Equals("3") || colourSelected.Equals("4") || colourSelected.Equals("5") || 
					    colourSelected.Equals("6") || colourSelected.Equals("7")) {
						if (!colorsInGame.Contains(colourSelected)) {
							colorsInGame.Add(colourSelected);
						}
					}
					#endregion
					
				}
				col += 1;
			}
			fila += 1;
		}
	}

	/// <summary>
	/// Joins CalculoBolaSurvivor results with two spaces, 10 entries when IsFila10Bolas is set and
	/// 9 otherwise, in the format AddRow parses.
	/// </summary>
	private string GenerarFilaSurvivor(bool esImpar, bool esUltima)
    {
    	string fila = "  ";
    	int columnas = 9;

    	if(IsFila10Bolas) {
    		columnas = 10;
    		fila = string.Empty;
    	}
    	
    	for( int i = 1; i <= columnas; i++) {
    		fila += CalculoBolaSurvivor(esImpar, esUltima);

    		if (i < columnas)
    			fila += "  ";
    	}

    	return fila;
    }

	/// <summary>
	/// Picks one entry from two rolls between 1 and 100. The type roll is checked against
	/// cumulative bands: specials, then normals, then the lowercase letters of the Porc_Reforzadas
	/// band, and anything above is a gap. The colour roll is cut into slices of 100 /
	/// Numero_Colores; with 5 colours each slice is 20, so a roll of 35 gives "2" in the normal
	/// band and "z" in the letter band.
	/// </summary>
	private string CalculoBolaSurvivor(bool esImpar, bool esUltima)
    {
    	string cadenaBola = string.Empty;
    	float RandomTipoBola = Random.Range(1f,100f);
    	float RandomColorBola = Random.Range(1f,100f);
    	float Numero_Porcentajes_Colores = (100 / Numero_Colores);

    	if (RandomTipoBola <= Porc_Especiales) {

    		// In a top row (esUltima) a roll in the specials band always gives M; otherwise the
    		// colour roll chooses M, B or G by the cumulative Porc_Multi and Porc_Obstaculo bands.
    		if (RandomColorBola <= Porc_Multi || esUltima)
            {
    			cadenaBola = "M";
            }
    		else if (!esUltima && RandomColorBola <= (Porc_Multi + Porc_Obstaculo))
            {
    			cadenaBola = "B";
            }
    		else if (!esUltima)
            {
    			cadenaBola = "G";
            }

        } else if (RandomTipoBola <= (Porc_Normales + Porc_Especiales)) {

        	if (RandomColorBola <= Numero_Porcentajes_Colores) {
				cadenaBola = "1";
			} else if (RandomColorBola <= (Numero_Porcentajes_Colores * 2)) {
				cadenaBola = "2";
			} else if (RandomColorBola <= (Numero_Porcentajes_Colores * 3)) {
				cadenaBola = "3";
			} else if (RandomColorBola <= (Numero_Porcentajes_Colores * 4)) {
				cadenaBola = "5";
			} else if (Numero_Colores >= 5 && RandomColorBola <= (Numero_Porcentajes_Colores * 5)) {
				cadenaBola = "6";
			} else if (Numero_Colores >= 6 && RandomColorBola <= (Numero_Porcentajes_Colores * 6)) {
				cadenaBola = "0";
			} else if (Numero_Colores >= 7 && RandomColorBola <= (Numero_Porcentajes_Colores * 7)) {
				cadenaBola = "7";
			} else if (Numero_Colores == 8 && RandomColorBola <= (Numero_Porcentajes_Colores * 8)) {
				cadenaBola = "4";
			}

		} else if (RandomTipoBola <= (Porc_Reforzadas + Porc_Especiales + Porc_Normales)) {

			if (RandomColorBola <= Numero_Porcentajes_Colores) {
				cadenaBola = "r";
			} else if (RandomColorBola <= (Numero_Porcentajes_Colores * 2)) {
				cadenaBola = "z";
			} else if (RandomColorBola <= (Numero_Porcentajes_Colores * 3)) {
				cadenaBola = "a";
			} else if (RandomColorBola <= (Numero_Porcentajes_Colores * 4)) {
				cadenaBola = "p";
			} else if (Numero_Colores >= 5 && RandomColorBola <= (Numero_Porcentajes_Colores * 5)) {
				cadenaBola = "v";
			} else if (Numero_Colores >= 6 && RandomColorBola <= (Numero_Porcentajes_Colores * 6)) {
				cadenaBola = "b";
			} else if (Numero_Colores >= 7 && RandomColorBola <= (Numero_Porcentajes_Colores * 7)) {
				cadenaBola = "g";
			} else if (Numero_Colores == 8 && RandomColorBola <= (Numero_Porcentajes_Colores * 8)) {
				cadenaBola = "n";
			}
			
		} else {

			// Odd rows may not hold a gap, so the whole pick is rolled again until a non-gap type
			// comes up.
			if (!esImpar) {
				cadenaBola = "-";
			} else {
				cadenaBola = CalculoBolaSurvivor(esImpar, esUltima);
			}
    		
    	}

    	return cadenaBola;
    }
	
	/// <summary>
	/// Replaces the list with every object currently tagged BubbleFixed, so it must run after rows
	/// are added for them to take part in bursts and falls.
	/// </summary>
	private void GetBubbleFixedList() {
		fixedBubbles = new List<Bubble>();
		GameObject[] objects = GameObject.FindGameObjectsWithTag("BubbleFixed");
		foreach (GameObject obj in objects) {
			fixedBubbles.Add(obj.GetComponent<Bubble>());
		}
	}
	
	void Update () {
		if (gameManager.ActualMode == Structs.ModeTypes.Arcade && 
		    !gameManager.GameplayManager.IsGameFinish && 
		    !gameManager.Pause) {
			#region Movimiento hacia abajo
			// Quick descent ends once the grid passes topeDownQuick, falling back to standard
			// speed.
			if (isDownQuick) {
				if (gameObject.transform.position.y <= topeDownQuick) {
					isDownQuick = false;
					velocityDown = Constants.LEVEL_DOWN_STANDARD;
				}
			}

			gameObject.transform.position = new Vector3(gameObject.transform.position.x,
			   				                            gameObject.transform.position.y - velocityDown * Time.deltaTime,
			            	                            gameObject.transform.position.z);
				
			// Keeps the lowest-bubble height in step with the grid movement so the bird check
			// below stays current.
			PosYRealLastBubble -= velocityDown * Time.deltaTime;
			#endregion
		}
		else if (gameManager.ActualMode == Structs.ModeTypes.Puzzle && numShotsToDown >= 8) {
			iTween.MoveAdd(gameObject, new Vector3(0, -50.0f, 0), 1.5f);
			numShotsToDown = 0;
		}
		else if (gameManager.ActualMode == Structs.ModeTypes.Survivor 
		         && !gameManager.GameplayManager.IsGameFinish 
		         && !gameManager.Pause) {
			#region Aumentamos el nivel
			tiempoSurvivorNivel += Time.deltaTime;
			tiempoSurvivorLinea += Time.deltaTime;

			// A level change happens every tiempoSurvivorCambioNivel seconds, and that interval
			// grows until level 170. Each growth step below has its own level cap, after which
			// that value stays fixed.
			if (tiempoSurvivorNivel >= tiempoSurvivorCambioNivel) {
				tiempoSurvivorNivel = 0;
				NivelSurvivor++;

				//Aumentamos el tiempo de nueva fila nueva
				if (NivelSurvivor < 170) {
					tiempoSurvivorCambioNivel += Constants.AUMENTO_SEGUNDOS_LEVEL;
				}

				//Aumentamos la cantidad de bolas que tiene cada tipo
				if (NivelSurvivor < 89) {
					Porc_Especiales += Constants.PORC_AUMENTO_ESPECIALES;
					Porc_Normales += Constants.PORC_AUMENTO_NORMALES;
					Porc_Reforzadas += Constants.PORC_AUMENTO_REFORZADAS;
					Porc_Espacios += Constants.PORC_AUMENTO_ESPACIOS;
				}

				if (NivelSurvivor < 129) {
					Porc_Multi += Constants.PORC_AUMENTO_MULTI;
					Porc_Obstaculo += Constants.PORC_AUMENTO_OBSTACULO;
					Porc_Goma += Constants.PORC_AUMENTO_GOMA;
				}

				if (NivelSurvivor < 391) {
					Numero_Lineas += Constants.LINEAS_POR_LEVEL_AUMENTO;
				}

				if (NivelSurvivor < 222) {
					tiempoLineaNueva += Constants.SEGUNDOS_POR_LINEA_AUMENTO;
				}

				if (NivelSurvivor <= 120) {
					Numero_Colores = Constants.COLORES_INICIALES + (NivelSurvivor / Constants.COLORES_AUMENTO_CADA_LEVEL);
				}

				if (NivelSurvivor < 270) {
					gameManager.GameplayManager.StrikerController.porcDestructivas += Constants.PORC_AUMENTO_DESTRUCTIVAS;
				}

				//Comprobamos que se tenga que generar una fila nueva
				if (fixedBubbles.Count < 170) {
                    for (int i = 1; i <= (int)Numero_Lineas; i++)
                    {
                        bool esImpar = (i % 2) == 1;
                        bool esUltima = i == (int)Numero_Lineas;
                        AddRow(GenerarFilaSurvivor(esImpar, esUltima), esUltima);
                        IsFila10Bolas = !IsFila10Bolas;
                    }
					GetBubbleFixedList();
				}

				//Comprobamos que se tenga que mostrar el checkpoint
				if (gameManager.CheckpointLevelSurvivor < NivelSurvivor && NivelSurvivor % 10 == 0) {
					gameManager.CheckpointLevelSurvivor = NivelSurvivor;
					PlayerPrefs.SetInt("CHECKPOINT_LEVEL", NivelSurvivor);
					StartCoroutine(MostrarCartelCheckpoint());
				}
				if(NivelSurvivor == 10){
					GiftizBinding.missionComplete();
				}
				PintarScore();
			} else if (fixedBubbles.Count == 0) {
				//Si no tenemos bolas, aumentamos instantáneamente el nivel
				tiempoSurvivorNivel = tiempoSurvivorCambioNivel;
			}
			#endregion

			#region Generamos la nueva linea
			// Apart from level changes, one new top row is added every tiempoLineaNueva seconds
			// while fewer than 188 fixed bubbles exist.
			if (tiempoSurvivorLinea >= tiempoLineaNueva && fixedBubbles.Count < 188) {
				tiempoSurvivorLinea = 0;
				AddRow(GenerarFilaSurvivor(true, true), true);
				IsFila10Bolas = !IsFila10Bolas;
				GetBubbleFixedList();
			}
			#endregion

			#region Movimiento hacia abajo
			if (isDownQuick) {
				if (gameObject.transform.position.y <= topeDownQuick) {
					isDownQuick = false;
					velocityDown = Constants.LEVEL_DOWN_STANDARD;
				}
			}
			
			gameObject.transform.position = new Vector3(gameObject.transform.position.x,
				                                        gameObject.transform.position.y - velocityDown * Time.deltaTime,
			                                            gameObject.transform.position.z);

			PosYRealLastBubble -= velocityDown * Time.deltaTime;
			#endregion
		}

		// Two different thresholds give hysteresis, so the birds do not toggle on every small
		// movement around a single height.
		if (PosYRealLastBubble < Constants.POSY_ACTIVAR_PAJAROS && !boardController.IsPajaritos)
		{
			boardController.ActivarPajarillos();
		}
		else if (PosYRealLastBubble > Constants.POSY_DESACTIVAR_PAJAROS && boardController.IsPajaritos)
		{
			boardController.DesactivarPajarillos();
		}
	}
	
	/// <summary>
	/// Below the burst threshold the marks are cleared and the combo resets unless noResetCombo is
	/// set; otherwise the marked bubbles burst, unattached ones fall, sounds play and the combo
	/// grows. isBurstReforced is cleared in both cases.
	/// </summary>
	public void CheckForObjectsFall(bool noResetCombo) {
		if ((!isBurstReforced && burstCounter < 3) || (isBurstReforced && burstCounter < 4)) {
			ResetAllObjects();

			if(!noResetCombo) {
				gameManager.GameplayManager.comboActual = 1;
			}
			
			if(gameManager.SoundActivated) {
				NGUITools.PlaySound(gameManager.GameplayManager.soundBank.ImpactoBola);
			}
		} else {
			CheckForAllObjectsFall(false);

            if (gameManager.SoundActivated)
            {
                NGUITools.PlaySound(gameManager.GameplayManager.soundBank.DestruccionBolaNormal, 0.7f);
            }

			if (gameManager.SoundActivated && 
				gameManager.ActualMode == Structs.ModeTypes.Arcade && 
				gameManager.GameplayManager.comboActual > 1) {
				if(gameManager.GameplayManager.comboActual <= 8) {
					// Combo sounds start at combo 2, so combo 3 plays listaCombos[1]; from combo 9
					// on, the sound at index 6 repeats.
					NGUITools.PlaySound(gameManager.GameplayManager.soundBank.listaCombos[gameManager.GameplayManager.comboActual-2], 0.2f);
				} else {
					NGUITools.PlaySound(gameManager.GameplayManager.soundBank.listaCombos[6], 0.2f);
				}
			}

			LogrosManager.ComprobarLogrosRachas(gameManager.GameplayManager.comboActual);
			
			gameManager.GameplayManager.comboActual++;
			gameManager.GameplayManager.Personaje.ActivarExplotarbola();
		}
		
		isBurstReforced = false;
	}
	
	public void CheckForAllObjectsFall(bool burned) {
		BurstObjects(burned);
		FallDisconnectedObjects();
		UpdateColorsInGame();
	}
	
	/// <summary>
	/// Bursts first and removes afterwards, because RemoveFixedBubble changes fixedBubbles and
	/// removing inside the foreach would throw.
	/// </summary>
	private void BurstObjects(bool burned) {
		foreach (Bubble bubble in fixedBubbles) {
			if (bubble.burst) {
				bubble.BurstMe(false, burned);
			}
		}
		int j = 0;
		// The index only advances when nothing was removed, since a removal shifts the next bubble
		// into slot j.
		while(j < fixedBubbles.Count) {
			Bubble bubble = fixedBubbles[j];
			if(bubble.burst) {
				gameManager.GameplayManager.LevelController.RemoveFixedBubble(bubble);
			} else {
				j++;
			}
		}
	}
	
	public void UpdateScore() {
		gameManager.GameplayManager.puntosPorBolaAdicional = 0;
		gameManager.GameplayManager.puntosInicialesDestruidas = 10;
		numBurstSeguidos = 0;
		PintarScore();
	}
	
	public void PintarScore() {
		if (gameManager.ActualMode == Structs.ModeTypes.Arcade) {
			gameManager.GameplayManager.txtPoints.text = gameManager.GameplayManager.puntosLevel.ToString();
		} else if (gameManager.ActualMode == Structs.ModeTypes.Puzzle) {
			gameManager.GameplayManager.txtShots.text = gameManager.GameplayManager.numShotsInPuzzle.ToString();
		} else if (gameManager.ActualMode == Structs.ModeTypes.Survivor) {
			gameManager.GameplayManager.txtShots.text = NivelSurvivor.ToString();
		}
	}

	/// <summary>
	/// Clears isConnected on every fixed bubble, asks each top-row bubble to trace its connections,
	/// then bursts as falling every bubble still unconnected and removes the burst ones from the
	/// list.
	/// </summary>
	public void FallDisconnectedObjects() {
		//Actualizamos la posición menor de bolas en pantalla
		PosYRealLastBubble = 10000;
		foreach(Bubble bubble in fixedBubbles) {
			bubble.isConnected = false;
		}

		for (int j = 0; j < topRowObjects.Length; j++) {
			if(topRowObjects[j] != null) {
				topRowObjects[j].TraceForConnection();
			}
		}

		for (int i = 0; i < fixedBubbles.Count; i++) {
			if(!fixedBubbles[i].isConnected) {
				fixedBubbles[i].BurstMe(true, false);
			}
		}
		int k = 0;
		while(k < fixedBubbles.Count) {
			Bubble bubble = fixedBubbles[k];
			if(bubble.burst) {
				gameManager.GameplayManager.LevelController.RemoveFixedBubble(bubble);
			} else {
				k++;
			}
		}

		ResetAllObjects();

		//Comprobamos que tengamos que bajar instantáneamente hasta Posy
		if (!isDownQuick && PosYLastBubble != 10000) {
			if ((gameManager.ActualMode == Structs.ModeTypes.Arcade && PosYLastBubble > Constants.MIN_POSY_ARCADE) ||
			    (gameManager.ActualMode == Structs.ModeTypes.Survivor && PosYLastBubble > Constants.MIN_POSY_SURVIVOR)) {
				float movimiento = Mathf.Abs(PosYLastBubble - Constants.MIN_POSY_ARCADE);
				if (gameManager.ActualMode == Structs.ModeTypes.Survivor) {
					movimiento = Mathf.Abs(PosYLastBubble - Constants.MIN_POSY_SURVIVOR);
				}
				velocityDown = Constants.LEVEL_DOWN_QUICK;
				isDownQuick = true;
				topeDownQuick = gameObject.transform.position.y - movimiento;
			}
		}

		// Clears the recorded position so the same drop is not started again.
		PosYLastBubble = 10000;
	}
	
	/// <summary>
	/// Plays the checkpoint sound, fades the banner in over 0.5 seconds, keeps it for 2 seconds,
	/// then fades it out.
	/// </summary>
	public IEnumerator MostrarCartelCheckpoint() {
		
		if (gameManager.SoundActivated) {
			NGUITools.PlaySound(gameManager.GameplayManager.soundBank.Checkpoint);
		}
		
		TweenAlpha.Begin(gameManager.GameplayManager.SpriteCheckpoint.gameObject, 0.5f, 1);
		yield return new WaitForSeconds(2);
		TweenAlpha.Begin(gameManager.GameplayManager.SpriteCheckpoint.gameObject, 0.5f, 0);
	}
	
	/// <summary>
	/// Clears the per-shot match state and calls Reset on every fixed bubble so the next match
	/// check starts fresh.
	/// </summary>
	public void ResetAllObjects() {
		burstCounter = 0;
		currentObjectName = string.Empty;
		isBurstReforced = false;
		
		foreach (Bubble bub in fixedBubbles) {
			bub.Reset();
		}
	}
		
	/// <summary>
	/// Rebuilds colorsInGame from the names of all BubbleFixed objects, then recolours any striker
	/// bubble whose colour is no longer on the board.
	/// </summary>
	private void UpdateColorsInGame() {
		//Actualizamos la lista de colores, para los nuevos colores
		GameObject[] bubblesFixed = GameObject.FindGameObjectsWithTag("BubbleFixed");
		colorsInGame = new List<string>();
		for(int num = 0;num < bubblesFixed.Length; num++) {
			// Names look like Ball_3 or Ball_3_cb, so element 1 is the bare code in both cases.
			string inColors = bubblesFixed[num].name.Split('_')[1];
			
			if(inColors.Equals("b")) {
				inColors = "0";
			} else if(inColors.Equals("r")) {
				inColors = "1";
			} else if(inColors.Equals("z")) {
				inColors = "2";
			} else if(inColors.Equals("a")) {
				inColors = "3";
			} else if(inColors.Equals("n")) {
				inColors = "4";
			} else if(inColors.Equals("p")) {
				inColors = "5";
			} else if(inColors.Equals("v")) {
				inColors = "6";
			} else if(inColors.Equals("g")) {
				inColors = "7";
			}
			
			if(inColors.Equals("0") || inColors.Equals("1") || inColors.Equals("2") || 
			   inColors.Equals("3") || inColors.Equals("4") || inColors.Equals("5") || 
			   inColors.Equals("6") || inColors.Equals("7")) {
				if(!colorsInGame.Contains(inColors)) {
					colorsInGame.Add(inColors);
				}
			}
		}
		
		//Actualizamos los colores de las bolas Striker para que solo se tengan en cuenta los colores actuales
		GameObject[] bubbles = GameObject.FindGameObjectsWithTag("Bubble");
		
		for(int num = 0;num < bubbles.Length; num++) {
			// Bubbles whose names contain Fire, Bomb or Arcoiris keep their names and are never
			// recoloured.
			if(!bubbles[num].name.Contains("Fire") &&
			   !bubbles[num].name.Contains("Bomb") &&
			   !bubbles[num].name.Contains("Arcoiris")) {
				string colorBub = bubbles[num].name.Split('_')[1];
				if (!colorsInGame.Contains(colorBub)) {
					// The random colour string becomes both the object name and the sprite name it
					// is looked up by.
					bubbles[num].name = gameManager.GameplayManager.StrikerController.GetRandomColor(false);
					tk2dSprite currSprite = bubbles[num].GetComponent<tk2dSprite>();
					currSprite.spriteId = currSprite.GetSpriteIdByName(bubbles[num].name);
				}
			}
		}
	}

	/// <summary>
	/// Marks fixed bubbles whose name equals either argument as burst and traced, stopping after 31
	/// matches because the check remo &lt;= 30 runs before each, then runs the full burst and fall
	/// cycle.
	/// </summary>
	public void DestroyColorBall(string color1, string color2) {
		for (int j = 0, remo = 0; j < fixedBubbles.Count && remo <= 30; j++) {
			if (fixedBubbles[j].name == color1 || fixedBubbles[j].name == color2) {
				fixedBubbles[j].burst = true;
				fixedBubbles[j].isTraced = true;
				remo++;
			}
		}
		
		CheckForAllObjectsFall(false);
	}
		
	public void AddFixedBubble(Bubble bubble) {
		fixedBubbles.Add(bubble);
	}
	
	/// <summary>
	/// Besides the given bubble, strips entries that compare equal to null, as destroyed Unity
	/// objects do. An empty list raises the Survivor level on the next frame or finishes the game
	/// in other modes.
	/// </summary>
	public void RemoveFixedBubble(Bubble bubble) {
		fixedBubbles.Remove(bubble);
		int i = 0;
		while(i < fixedBubbles.Count) {
			if(fixedBubbles[i] == null) {
				fixedBubbles.RemoveAt(i);
			} else {
				i++;
			}
		}
		
		if (fixedBubbles.Count == 0) {
			if (gameManager.ActualMode == Structs.ModeTypes.Survivor) {
				tiempoSurvivorNivel = tiempoSurvivorCambioNivel;
			} else {
				gameManager.GameplayManager.GameFinished();
			}
		}
	}
	
	public void AddAirBubble(Bubble bubble) {
		isAirBubble = true;
		airBubbles.Add(bubble);
	}
	
	/// <summary>
	/// When the last airborne bubble is gone, an empty board finishes the game or, in Survivor,
	/// sets the level timer to the base interval; otherwise isAirBubble is cleared.
	/// </summary>
	public void RemoveAirBubble(Bubble bubble) {
		airBubbles.Remove(bubble);
		if (airBubbles.Count == 0) {
			if (fixedBubbles.Count == 0) {
				if (gameManager.ActualMode == Structs.ModeTypes.Survivor) {
					tiempoSurvivorNivel = Constants.SEGUNDOS_POR_LEVEL_SURVIVOR;
				} else {
					gameManager.GameplayManager.GameFinished();
				}
			} else {
				isAirBubble = false;
			}
		}
	}
	
	/// <summary>
	/// Lowers alpha by 0.03 per frame, about 34 frames from fully opaque, then destroys the
	/// bubble's GameObject.
	/// </summary>
	public IEnumerator FadeOutBubble(Bubble bubble) {
		tk2dSprite bubbleSprite = bubble.spriteBubble;
		
		Color changeColorSprite = bubbleSprite.color;
		
		while(changeColorSprite.a > 0) {
			changeColorSprite =	new Color(changeColorSprite.r, changeColorSprite.g, changeColorSprite.b, changeColorSprite.a-0.03f);
			bubbleSprite.color = changeColorSprite;
			yield return null;
		}
		
		Destroy(bubble.gameObject);
	}
	
	/// <summary>
	/// Starts from transparent white and raises alpha by 0.02 per frame, about 50 frames, which
	/// also sets the sprite tint to white.
	/// </summary>
	public IEnumerator FadeInBubble(tk2dSprite bubble) {
		Color changeColor =	new Color(1, 1, 1, 0);
		
		while(changeColor.a < 1) {
			changeColor = new Color(changeColor.r, changeColor.g, changeColor.b, changeColor.a + 0.02f);
			bubble.color = changeColor;
			yield return null;
		}
	}
	
	public List<string> ColorsInGame {
		get {return colorsInGame;}
		set {colorsInGame = value;}
	}
	
	public string CurrentObjectName {
		get {return currentObjectName;}
		set {currentObjectName = value;}
	}
	
	public int BurstCounter {
		get {return burstCounter;}
		set {burstCounter = value;}
	}
	
	public bool IsBurstReforced {
		get {return isBurstReforced;}
		set {isBurstReforced = value;}
	}
}
