/*
 * Writes debug text to two labels. SetOperationTransform shows a transform's local position,
 * rotation and scale, and SetOperation shows raw input, converted positions, scale and rotation,
 * one value per line.
 */
using UnityEngine;

public class DebugOperation : MonoBehaviour
{
	[SerializeField]
	private UILabel operationTransformLabel;

	[SerializeField]
	private UILabel unko;

	void Start () {
	
	}

	void Update () {
	}

	public void SetOperationTransform( Transform transform ) {
		string str = "Pos  :" + transform.localPosition + "\n";
		str += "Rot  :" + transform.localRotation + "\n";
		str += "Scale:" + transform.localScale + "\n";
		operationTransformLabel.text = str;
	}

	public void SetOperation( Vector2 rawRect, Vector3 inputMouse, Vector3 mousePos, float scale, Vector3 buttonPos, float rot ) {
		string str = "rawRect  :" + rawRect + "\n";
		str += "inputMouse:" + inputMouse + "\n";
		str += "mousePos :" + mousePos + "\n";
		str += "scale    :" + scale + "\n";
		str += "buttonPos:" + buttonPos + "\n";
		str += "rot      :" + rot;
		
		unko.text = str;
	}
}
