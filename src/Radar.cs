using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Minimap: a camera follows mainTarget, and arrow sprites mark each tracked target. The lists
/// enemyTargets, target and borders are matched by index and must stay the same length.
/// </summary>
public class Radar : MonoBehaviour 
{
	[Header ("Цели радара")]
	//цель на поле
	public GameObject mainTarget;
	//массив целей на радаре
	public List<GameObject> enemyTargets;
	//массив стрелочек на поле игры
	public List<GameObject> target;
	//массив стрелочек окантовки на поле игры
	public List<GameObject> borders;


	//вывод полиции
	public bool Cops; //полиция в зоне видимости радара
	/// <summary>
	/// Cops, CopsSearch and PoliceOnRadarDistance are set only from outside; PoliceFollowing also
	/// latches CopsSearch to true.
	/// </summary>
	public bool CopsSearch; //полиция ищет игрока, но игрок за зоной видимости радара
	public bool PoliceOnRadarDistance;

	[Header ("Оформление стрелок")]
	//префаб для стрелочек
	public GameObject arrowPrefab;

	//materials для стрелок
	public Material arrowMat;

	//фиксация вращения стрелочек
	public float changeArrowAxis;
	//цвет стрелок
	public Color mainArrowColor;
	public bool isRandomColors;
	public Color[] enemyArrowColors;
	//прозрачность стрелок
	[Range(0f, 1f)]
	public float ArrowsTransparency;

	[Header ("Размеры объектов радара")]
	public enum RadarType
	{ 
		//circle radar
		Circle, 
		//GTA_4 auto radar
		Rectangle
	};
	public RadarType radarType;

	//render texture для радара
	public RenderTexture miniMapTexture;
	//skin для радара (на экране)
	public Texture radarSkin;
	//вращать скин
	public bool ratateSkin;
	//скин для GTA_4 радара
	public Material miniMapMat;

	//размер render данных с камеры, на 90% определяет зум
	public float renderSize;
	//показатель, насколько далеко будут прорисовываться соперники вокрук (отлавливание)
	public float radarDistance;
	//размер стрелочек на radar (относительный)
	public float arrowsScale;
	//размер окантовки радара (относительный, на экране)
	[Range(0f, 100f)]
	public float radarBGSize;

	//стрелочка на игроке
	private GameObject MainArrow;
	private Transform helpTransform;

	//позиция радара на экране c {0;0} в левом нижнем углу
	[Range(0f, 1f)]
	public float posX;
	//позиция радара на экране c {0;0} в левом нижнем углу
	[Range(0f, 1f)]
	public float posY;
	//размер радара на экране
	[Range(0f, 1f)]
	public float radarScale;

	//камера, упавшая на поле игры и движения вместе с игроком
	private Camera radarCam;
	//GameObject для окантовки радара
	private GameObject radarBG;
	//pivot для поворота скина на экране
	private Vector2 pivot;
	private float temptime;

	public bool isDisableRadar; //true - радар выключен, false - включен

	void Start () 
	{
		Initialisation ();
	}

	void Update () 
	{
		//радар GTA4
		switch (radarType) 
		{
		case RadarType.Circle:
			//если текстуры на кадре не назначено, то делаем принудительно, иначе заменяем
			if (miniMapTexture) 
			{
				radarCam.targetTexture = miniMapTexture;
			}

			// In Circle mode the camera renders into the texture that OnGUI draws. In Rectangle
			// mode it renders straight to a viewport, with the width scaled by the aspect ratio so
			// the view stays square.
			radarCam.rect = new Rect (0f, 0f, 1f, 1f);
			break;

		case RadarType.Rectangle:
			//делаем рендер пустым
			radarCam.targetTexture = null;

			//устанавливаем размеры camera view
			radarCam.rect = new Rect (posX, posY, (radarScale * Screen.height / Screen.width), radarScale);

			//ограничиваем движение камеры по осям
			if (posX > 1 - radarScale*Screen.height / Screen.width) 
			{
				// Clamps the radar so it cannot slide off the right or top edge of the screen; for
				// example, scale 0.25 at 1920×1080 allows posX up to about 0.86.
				posX = 1 - radarScale*Screen.height / Screen.width;
			}
			if (posY > 1 - radarScale) 
			{
				posY = 1 - radarScale;
			}

			//устанавливаем размер окантовки для радара GTA_4
			radarBG.transform.localScale = new Vector3 (radarBGSize, radarBGSize, radarBG.transform.localScale.z);
			break;
		}

		radarCam.orthographicSize = renderSize;

		//запускаем таймер
		if (Cops)
			temptime += Time.deltaTime;

		//привязываем стрелки звезд каждую к своей цели
		for (int i = 0; i < enemyTargets.Count; i++) 
		{
			//rotation to vector
			RadarTarget temp_RadarTarget = enemyTargets [i].GetComponent<RadarTarget> ();

			// Reads the current colour so that only alpha changes below; the hue chosen when the
			// arrows were created is kept.
			Color borderColor = borders [i].GetComponent<SpriteRenderer> ().material.color;

			//стрелки у целей движутся на месте (а не вместе), от цели до камеры (радар)
			target[i].transform.position = new Vector3 (enemyTargets [i].transform.position.x,1,enemyTargets [i].transform.position.z);

			//блокируем эти координаты
			Quaternion arrowRotation;
			if (temp_RadarTarget && mainTarget) 
			{
				//Polices custom arrow aiming around self
				if (temp_RadarTarget.Cops) 
				{
					// Cop arrows and targets without a RadarTarget point their own way, while
					// other tracked targets use mainTarget's heading.
					arrowRotation = Quaternion.Euler(90,enemyTargets[i].transform.eulerAngles.y+changeArrowAxis,0);
				} 
				//Main target arrows aiming around self
				else 
				{
					arrowRotation = Quaternion.Euler(90,mainTarget.transform.eulerAngles.y+changeArrowAxis,0);
				}
			}
			else 
			{
				arrowRotation = Quaternion.Euler(90,enemyTargets[i].transform.eulerAngles.y+changeArrowAxis,0);
			}


			target[i].transform.rotation = arrowRotation;
			target [i].transform.localScale = new Vector3 (arrowsScale, arrowsScale, arrowsScale);

			//привязываем окантовку такой же, с повышением y, чтобы линии не слипались, приоритет прорисовки
			borders[i].transform.rotation = arrowRotation;
			borders [i].transform.localScale = new Vector3 (arrowsScale, arrowsScale, arrowsScale);

			//если игрок внутри
			// A target without a RadarTarget is always shown, as a plain target.
			if (!temp_RadarTarget || temp_RadarTarget.enabled) 
			{
				//если полиция, то она красно-синяя, так надо
				if (temp_RadarTarget && temp_RadarTarget.Cops) 
				{
					PoliceFollowing (target[i], borders[i]);
				}
				//не полиция и не игрок (чтобы не конфликтовал) по идее, перегруз, но зато работает
				if (!temp_RadarTarget || !temp_RadarTarget.Cops && !temp_RadarTarget.MainTarget) 
				{
					// This branch and the one below create a material instance per sprite the
					// first time .material is read.
					borderColor.a = ArrowsTransparency;
					borders[i].GetComponent<SpriteRenderer> ().material.color = borderColor;
					target[i].GetComponent<SpriteRenderer> ().material.color = borderColor;
				}
			} 
			//если его нет, то скрыть
			else 
			{
				borderColor.a = 0f;
				borders[i].GetComponent<SpriteRenderer> ().material.color = borderColor;
				target[i].GetComponent<SpriteRenderer> ().material.color = borderColor;
			}
		}

		//привязываем стрелку звезды игрока к player
		if (mainTarget) 
		{
			//идет вслед за mainTarget
			MainArrow.transform.position = new Vector3 (mainTarget.transform.position.x,1,mainTarget.transform.position.z);
			// The radar object itself moves and turns with mainTarget, so the distance test below
			// is measured from the player.
			MainArrow.transform.rotation = Quaternion.Euler(90,mainTarget.transform.eulerAngles.y+changeArrowAxis,0);
			MainArrow.transform.localScale = new Vector3 (arrowsScale, arrowsScale, arrowsScale);

			transform.position = new Vector3 (mainTarget.transform.position.x, transform.position.y, mainTarget.transform.position.z);
			transform.rotation = Quaternion.Euler(0,mainTarget.transform.eulerAngles.y,0);
		}

		//перемещение стрелок за границами радара
		for(int i = 0;i<target.Count;i++)
		{
			//если дистанция больше разрешенной, перемещать стрелку к краю
			if (Vector3.Distance(target[i].transform.position,transform.position)>radarDistance) 
			{
				//цепляем target
				helpTransform.LookAt (target[i].transform);

				//выводим стрелку за пределы
				borders[i].transform.position = transform.position + radarDistance*helpTransform.forward;

				//рисуем окантовку
				borders[i].layer = LayerMask.NameToLayer("Radar");
				//убираем с экрана
				target[i].layer = LayerMask.NameToLayer("Invisible");
			}
			else
			{
				//иначе рисуем на месте
				borders[i].layer = LayerMask.NameToLayer("Invisible");
				target[i].layer = LayerMask.NameToLayer("Radar");
			}
		}
	}

	//прорисовка UI элементов ури подаче объекта камеры
	void OnGUI()	
	{
		if (!isDisableRadar) 
		{
			// Drawing happens only on Repaint, because OnGUI also runs for input events.
			if (Event.current.type.Equals (EventType.Repaint)) 
			{
				//рисуем вначале текстуру без кружка
				Graphics.DrawTexture (new Rect (Screen.width * posX, Screen.height * posY, Screen.height * radarScale, Screen.height * radarScale), miniMapTexture, miniMapMat);

				//если круг, с внешней обводкой
				if (radarType == RadarType.Circle) 
				{
					//вращаем в зависимости от скина и оси игрока
					if (ratateSkin) 
					{
						if (mainTarget) 
						{
							// Turns the skin against the player's heading so it matches the map.
							// The pivot was fixed in Initialisation, so changing posX or
							// radarScale later makes it rotate off-centre.
							GUIUtility.RotateAroundPivot (360 - mainTarget.transform.eulerAngles.y, pivot);
						}
					}

					//отображаем внешнюю обводку радара
					Graphics.DrawTexture (new Rect (Screen.width * posX-1, Screen.height * posY-1, Screen.height * radarScale + 1, Screen.height * radarScale + 1), radarSkin);
				}
			}

			//делаем ограничитель, чтобы не вышло за пределы экрана
			//ограничиваем движение камеры по осям
			if (posX > 1 - radarScale*Screen.height / Screen.width) 
			{
				posX = 1 - radarScale*Screen.height / Screen.width;
			}
			if (posY > 1 - radarScale) 
			{
				posY = 1 - radarScale;
			}
		}
	}

	//устанавливаем нужные параметры
	void Initialisation()
	{
		//help GO
		helpTransform = GameObject.Find ("helpTransform").transform;

		//более правильный поиск камеры
		radarCam = GameObject.Find ("RadarCamera").GetComponent<Camera>();

		//радар gta4 type
		radarBG = GameObject.Find ("radarBG");

		//pivot для поворота НА ЭКРАНЕ скина радара
		pivot = new Vector2(Screen.width * posX-1 + (Screen.height * radarScale + 1) * 0.5f, Screen.height * posY-1 + (Screen.height * radarScale + 1) * 0.5f);

		//создаем стрелки врагов
		createEnemyArrows();
		createMainArrow();
	}

	/// <summary>
	/// Gives cop arrows a colour that swaps between red and blue every second while Cops is set.
	/// temptime is one timer shared by all cop arrows; Update advances it once per frame.
	/// </summary>
	void PoliceFollowing(GameObject PoliceTarget, GameObject PoliceBorders)
	{
		Color policeColor = Color.red;

		//если полицейские в окрестностях, то моргают стрелки
		if (Cops) 
		{
			if (temptime > 0 && temptime < 1) 
			{
				policeColor = Color.red;
			}
			if (temptime > 1 && temptime < 2) 
			{
				policeColor = Color.blue;
			}
			if (temptime > 2) 
			{
				// Restarting just above 0 skips the gap at exactly 0, where neither colour branch
				// matches.
				temptime = 0.01f;
			}

			//устанавливаем цвет
			policeColor.a = ArrowsTransparency;
			CopsSearch = true;
		}

		//полицейские где то рядом, но за пределами зоны видимости радара (CopsSearch=true)
		else if(CopsSearch)
		{
			policeColor.a = ArrowsTransparency;
		}
		//полицейских вообще нет (Cops = false)
		else if (!Cops && !CopsSearch) 
		{
			policeColor.a = 0;
		}

		//назначаем стрелке (центральной)
		PoliceTarget.GetComponent<SpriteRenderer> ().material.color = policeColor;

		//если полицейские есть за пределами зоны видимости, то не ставим showArrow
		if (PoliceOnRadarDistance) 
		{
			// Hides the rim copy but keeps the centre arrow visible.
			policeColor.a = 0;
		}
		//назначаем окантовке
		PoliceBorders.GetComponent<SpriteRenderer> ().material.color = policeColor;
	}

	//создаем стрелки врагов
	void createEnemyArrows()
	{
		target = new List<GameObject>();
		borders = new List<GameObject>();

		//создаем центральные
		foreach (GameObject items in enemyTargets) 
		{
			GameObject go = Instantiate(arrowPrefab, items.transform.position, Quaternion.identity) as GameObject;
			target.Add (go);

			GameObject go2 = Instantiate(arrowPrefab, items.transform.position, Quaternion.identity) as GameObject;
			borders.Add (go2);
		}

		//окрашиваем центральные стрелки в нужные цвета
		for (int i = 0; i < enemyTargets.Count; i++) 
		{
			target [i].transform.localScale = new Vector3 (arrowsScale, arrowsScale, arrowsScale);
			borders [i].transform.localScale = new Vector3 (arrowsScale, arrowsScale, arrowsScale);

			//target icon
			if (enemyTargets [i].GetComponent<RadarTarget> () && !enemyTargets [i].GetComponent<RadarTarget> ().Cops) 
			{
				target [i].GetComponent<SpriteRenderer> ().sprite = enemyTargets [i].GetComponent<RadarTarget> ().TargetIcon;
				borders [i].GetComponent<SpriteRenderer> ().sprite = enemyTargets [i].GetComponent<RadarTarget> ().TargetIcon;
			} 

			//РАНДОМНЫЙ ЦВЕТ, КАЖДЫЙ РАЗ, АРРРР
			else if(isRandomColors)
			{
				Color[] randomColors = new Color[6];
				// Each colour fixes one or two channels and randomises another, so every arrow
				// gets a strong hue; Random.Range(0,255) never reaches 255.
				randomColors [0] = new Color (1.0f, 0.0f, Random.Range (0, 255) / 255.0f, ArrowsTransparency);
				randomColors [1] = new Color (1.0f, Random.Range (0, 255) / 255.0f, 0.0f, ArrowsTransparency);
				randomColors [2] = new Color (0.0f, 1.0f, Random.Range (0, 255) / 255.0f, ArrowsTransparency);
				randomColors [3] = new Color (0.0f, Random.Range (128, 255) / 255.0f, 1.0f, ArrowsTransparency);
				randomColors [4] = new Color (Random.Range (0, 255) / 255.0f, 1.0f, 0.0f, ArrowsTransparency);
				randomColors [5] = new Color (Random.Range (128, 255) / 255.0f, 0.0f, 1.0f, ArrowsTransparency);

				//выбираем один цвет
				int randomColorID = Random.Range (0, randomColors.Length);

				//назначаем сразу и центру и окантовке
				target [i].GetComponent<SpriteRenderer> ().material.color = randomColors[randomColorID];
				borders [i].GetComponent<SpriteRenderer> ().material.color = randomColors[randomColorID];
			} 

			//назначаются нужные, без рандома (создеталем массив)
			else 
			{
				// With random colours off, enemyArrowColors needs at least as many entries as
				// enemyTargets.
				enemyArrowColors [i].a = ArrowsTransparency;

				//назначаем сразу и центру и окантовке
				target [i].GetComponent<SpriteRenderer> ().material.color = enemyArrowColors [i];
				borders [i].GetComponent<SpriteRenderer> ().material.color = enemyArrowColors [i];
			}

			//корректируем parent
			target [i].transform.parent = gameObject.transform;
			borders [i].transform.parent = gameObject.transform;
		}
	}

	//создаем стрелку игрока, отдельный метод, потому что она отдельно
	public void createMainArrow()
	{
		//создаем стрелку
		MainArrow = Instantiate(arrowPrefab, transform.position, Quaternion.identity) as GameObject;

		MainArrow.transform.localScale = new Vector3 (arrowsScale, arrowsScale, arrowsScale);
		MainArrow.layer = LayerMask.NameToLayer("Radar");
		MainArrow.name = "MainArrow";

		//указываем материал
		MainArrow.GetComponent<SpriteRenderer> ().material = arrowMat;

		//устанавливаем цвет в материале
		mainArrowColor.a = ArrowsTransparency;
		MainArrow.GetComponent<SpriteRenderer> ().material.color = mainArrowColor;

		MainArrow.transform.parent = gameObject.transform;
	}
}
