// Stand-in for Rewired.Player: actions pressed and axes set by code, maps enabled by category, no joysticks.
using System.Collections.Generic;

namespace Rewired
{
	public class Player
	{
		// The map category of each action the game reads, from the categories the game enables
		// around each read. An action in none of them (or a category never disabled) always reads.
		static readonly Dictionary<string, string[]> actionCategories = new Dictionary<string, string[]> ();

		static Player ()
		{
			Map ("Gameplay", "Move", "Strafe", "Aim", "Roll", "Attack", "Defend", "Shoot", "Throw");
			Map ("UI", "UIHorizontal", "UIVertical", "UICancel");
			Map ("Menu", "Accept", "Cancel", "Join", "Right", "Left", "MenuSceneRotHor");
			Map ("LevelEditor", "LEMenu", "LEObjectMenu", "LEAccept", "LECancel", "LEREsetCursor", "LEMoveForward", "LEMoveBackward",
				"LEMoveRight", "LEMoveLeft", "LEVerticalUp", "LEVerticalDown", "LEThrust", "LERotateRight", "LERotateLeft");
			Map ("Screenshot", "ScreenshotProjection", "ScreenshotThrust", "ScreenshotHorizontal", "ScreenshotVertical", "ScreenshotUp",
				"ScreenshotDown", "ScreenshotSlowMotion", "ScreenshotSlowMotionSpeed", "ScreenshotRotate", "ScreenshotRotateX",
				"ScreenshotRotateY", "ScreenshotNextFrame", "ScreenshotCapture");
			Map ("Default", "CaptureGIF");
			// Pause pauses in play and unpauses from the pause menu; ScreenshotMode opens and closes screenshot mode.
			actionCategories["Pause"] = new[] { "Gameplay", "UI" };
			actionCategories["ScreenshotMode"] = new[] { "Gameplay", "Screenshot" };
		}

		static void Map (string category, params string[] actions)
		{
			foreach (string action in actions)
				actionCategories[action] = new[] { category };
		}

		class ActionState
		{
			public bool held, current, down;
			public float axis;
		}

		readonly Dictionary<string, ActionState> actions = new Dictionary<string, ActionState> ();
		readonly HashSet<string> disabledCategories = new HashSet<string> ();

		public int id { get; private set; }
		public ControllerHelper controllers { get; private set; }

		internal Player (int id)
		{
			this.id = id;
			controllers = new ControllerHelper (this);
		}

		ActionState State (string action)
		{
			ActionState state;
			if (!actions.TryGetValue (action, out state))
			{
				state = new ActionState ();
				actions[action] = state;
			}
			return state;
		}

		// The action's state, or null when it is untouched or all its map categories are disabled.
		ActionState Read (string action)
		{
			ActionState state;
			if (!actions.TryGetValue (action, out state))
				return null;
			string[] categories;
			if (!actionCategories.TryGetValue (action, out categories))
				return state;
			foreach (string category in categories)
			{
				if (!disabledCategories.Contains (category))
					return state;
			}
			return null;
		}

		public bool GetButton (string actionName)
		{
			ActionState s = Read (actionName);
			return s != null && s.current;
		}

		public bool GetButtonDown (string actionName)
		{
			ActionState s = Read (actionName);
			return s != null && s.down;
		}

		public float GetAxis (string actionName)
		{
			ActionState s = Read (actionName);
			return s == null ? 0f : s.axis;
		}

		public float GetAxisRaw (string actionName)
		{
			return GetAxis (actionName);
		}

		// Stand-in only: the button reads down and pressed during the next frame.
		public void Press (string action)
		{
			ActionState s = State (action);
			s.current = true;
			s.down = true;
		}

		// Stand-in only: the button stays pressed until released; it reads down on the first frame.
		public void Hold (string action, bool pressed)
		{
			ActionState s = State (action);
			s.held = pressed;
			if (pressed && !s.current)
			{
				s.current = true;
				s.down = true;
			}
			else if (!pressed && s.current)
			{
				s.current = false;
				s.down = false;
			}
		}

		// Stand-in only: the axis keeps this value until it is set again.
		public void SetAxis (string action, float value)
		{
			State (action).axis = value;
		}

		// Raised through ReInput at the end of every engine frame.
		internal void EndFrame ()
		{
			foreach (ActionState s in actions.Values)
			{
				s.down = false;
				if (!s.held)
					s.current = false;
			}
		}

		public sealed class ControllerHelper
		{
			readonly List<Joystick> joysticks = new List<Joystick> ();

			internal ControllerHelper (Player player)
			{
				maps = new MapHelper (player);
			}

			public MapHelper maps { get; private set; }
			public int joystickCount { get { return joysticks.Count; } }
			public IList<Joystick> Joysticks { get { return joysticks; } }

			public sealed class MapHelper
			{
				readonly Player player;

				internal MapHelper (Player player)
				{
					this.player = player;
				}

				public void SetMapsEnabled (bool state, string categoryName)
				{
					if (state)
						player.disabledCategories.Remove (categoryName);
					else
						player.disabledCategories.Add (categoryName);
				}
			}
		}
	}

	// No joystick is ever attached; the type is here for the vibration calls guarded by joystickCount.
	public class Joystick
	{
		public bool supportsVibration { get { return false; } }

		public void SetVibration (float leftMotorLevel, float rightMotorLevel)
		{
		}

		public void StopVibration ()
		{
		}
	}
}
