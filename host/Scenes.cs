// Stand-in for the game's Unity scenes, which are not part of this source: each builder makes only
// the objects and scripts that the game looks up or that a button calls, named as the game names
// them, with the inspector fields set as the scene would set them. Art is placeholder names.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

static class Scenes
{
	public static void Register()
	{
		Engine.RegisterScene("TitleLayer", Title);
		Engine.RegisterScene("SelectLayer", Select);
		Engine.RegisterScene("HelpLayer", () => Layer<HelpLayer>());
		Engine.RegisterScene("EditLayer", () => Layer<EditLayer>());
		Engine.RegisterScene("ResultLayer", () => Layer<ResultLayer>());
		Engine.RegisterScene("ClearLayer", Clear);
		for (int i = 1; i <= Util.MAX_STAGE; i++) Engine.RegisterScene("Stage" + i, Stage);
	}

	static GameObject New(string name, GameObject parent, float x, float y, params Type[] components)
	{
		var o = new GameObject(name, components);
		o.transform.parent = parent?.transform;
		o.transform.localPosition = new Vector3(x, y);
		return o;
	}

	static T Add<T>(string name, GameObject parent, float x = 0, float y = 0) where T : Component
	{
		return New(name, parent, x, y, typeof(T)).GetComponent<T>();
	}

	/// <summary>The camera carrying the layer script, and the canvas carrying CanvasBase.</summary>
	static (T layer, GameObject canvas) Layer<T>(string camera = "MainCamera", string canvas = "Canvas", params Type[] canvasScripts) where T : LayerBase
	{
		var layer = New(camera, null, 0, 0, typeof(Camera), typeof(T)).GetComponent<T>();
		layer.transform.position = new Vector3(0, 0, -10);
		return (layer, New(canvas, null, 0, 0, canvasScripts.Prepend(typeof(CanvasBase)).ToArray()));
	}

	static void Title()
	{
		var (layer, canvas) = Layer<TitleLayer>();
		layer._iconList = new RawImage[4];
		layer._iconNameList = new Text[4];
		string[] local = { "pickel", "spider", "jumpwall2", "stack2" };
		for (int i = 0; i < 4; i++) {
			float x = -1.8f + 1.2f * i;
			layer._iconList[i] = Add<RawImage>("Icon" + (i + 1), canvas, x, -3);
			layer._iconNameList[i] = Add<Text>("IconName" + (i + 1), canvas, x, -3.7f);
			Add<Image>("LocalIcon" + (i + 1), canvas).sprite = new Sprite("icon_" + local[i], new Texture("icon_" + local[i]));
		}
		layer._iconNew = Add<Image>("IconNew", canvas, -1.5f, -2.6f);
		layer._iconNew.sprite = new Sprite("icon_new");
	}

	static void Select()
	{
		var (layer, canvas) = Layer<SelectLayer>();
		layer._canvasBase = canvas.GetComponent<CanvasBase>();
		Add<Image>("BtnKey", canvas).sprite = new Sprite("btn_key");
		Add<Image>("BtnRed", canvas).sprite = new Sprite("btn_red");
		for (int i = 1; i <= Util.MAX_STAGE; i++) {
			var button = New("Btn" + i, canvas, -1.8f + 1.2f * ((i - 1) % 4), 3 - 1.2f * ((i - 1) / 4), typeof(Button), typeof(Image));
			button.GetComponent<Image>().sprite = new Sprite("btn_stage");
			Add<Text>("Text", button).text = i.ToString();
		}
	}

	static void Clear()
	{
		Layer<ClearLayer>();
		Add<Rigidbody2D>("audien_19", null, 1.5f, -2).isKinematic = true;
	}

	/// <summary>
	/// Stage1 to Stage20. The hammer's head hangs 1 below the hands and swings from behind, under and
	/// up in front of the player, so a ball met in front of and below the hands goes up to the right,
	/// past the goal; a ball left alone lands on the ground.
	/// </summary>
	static void Stage()
	{
		var (_, canvas) = Layer<GameLayer>("GameCamera", "GameCanvas", typeof(GameBtn));
		foreach (var (name, words) in new[] { ("MojiMiss", "MISS"), ("MojiEnd", "GAME OVER"), ("MojiHomerun", "HOME RUN"), ("MojiClear", "CLEAR") })
			New(name, canvas, 0, 1, typeof(MojiManager), typeof(Text)).GetComponent<Text>().text = words;
		Add<Image>("Filter", canvas).sprite = new Sprite("filter");
		for (int i = 1; i <= 3; i++) Add<Image>("Homerun" + i, canvas, 1.2f + 0.6f * i, 4.8f).sprite = new Sprite("homerun");
		var player = New("PlayerObj", null, -1.6f, -3f, typeof(Rigidbody2D), typeof(Player));
		player.GetComponent<Rigidbody2D>().isKinematic = true;
		var hammer = New("Hammer", player, 0, 1.5f, typeof(Rigidbody2D), typeof(CircleCollider2D));
		hammer.tag = "Hammer";
		var hammerBody = hammer.GetComponent<Rigidbody2D>();
		hammerBody.isKinematic = true;
		player.GetComponent<Player>()._hammerRigid = hammerBody;
		var head = hammer.GetComponent<CircleCollider2D>();
		head.offset = new Vector2(0, -1);
		head.radius = 0.35f;
		var ball = New("BallObj", null, 2.738f, -3.636f, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(Ball));
		ball.GetComponent<CircleCollider2D>().radius = 0.15f;
		New("ParticleFire", ball, 0, 0, typeof(ParticleSystem));
		New("GameBack", null, 0.3f, 5.65f);
		New("PicherBall", null, 2.9f, -3.3f, typeof(Picher));
		New("GoalObj", null, 30, -3);
		var ground = Add<BoxCollider2D>("Jimen", null, 45, -5f);
		ground.size = new Vector2(110, 2);
		ground.gameObject.tag = "Jimen";
	}
}
