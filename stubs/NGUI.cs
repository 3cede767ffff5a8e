// Stand-in for the NGUI plug-in's widgets that the scripts use. NGUI's camera sends OnClick to a
// tapped button; the host does that with SendMessage.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
}

public class UIToggle : MonoBehaviour
{
	public bool value;
}

public class UIImageButton : MonoBehaviour
{
}
