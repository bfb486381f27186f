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

		public float normalizedValue
		{
			get => maxValue == minValue ? 0f : (m_Value - minValue) / (maxValue - minValue);
			set => this.value = minValue + Mathf.Clamp01(value) * (maxValue - minValue);
		}
	}

	public class Shadow : EventSystems.UIBehaviour
	{
		public Color effectColor = new Color(0f, 0f, 0f, 0.5f);
		public Vector2 effectDistance = new Vector2(1f, -1f);
		public bool useGraphicAlpha = true;
	}

	public class Outline : Shadow { }

	public class Mask : EventSystems.UIBehaviour
	{
		public bool showMaskGraphic = true;
	}
}
