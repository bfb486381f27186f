// Stand-in for Unity UI controls and effects (Button, Slider, Shadow, Outline, Mask): their state only; clicks are the host's.
namespace UnityEngine.UI
{
	public class Selectable : EventSystems.UIBehaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable { }

	public class Slider : Selectable
	{
		public float minValue = 0f, maxValue = 1f;
		[SerializeField] float m_Value;

		public float value { get => m_Value; set => m_Value = Mathf.Clamp(value, minValue, maxValue); }
	}

	public class Shadow : EventSystems.UIBehaviour
	{
		public Vector2 effectDistance = new Vector2(1f, -1f);
	}

	public class Outline : Shadow { }

	public class Mask : EventSystems.UIBehaviour { }
}
