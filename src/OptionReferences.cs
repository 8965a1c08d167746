using UnityEngine;

public class OptionReferences : MonoBehaviour {

	// VariÃ¡veis PÃºblicas
	public	CustomButton	likeButton;
	public	CustomButton	siteButton;
}
