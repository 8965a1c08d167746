/*
 * Only holds two button references for other code to use.
 */
using UnityEngine;

public class OptionReferences : MonoBehaviour {

	// Variáveis Públicas
	public	CustomButton	likeButton;
	public	CustomButton	siteButton;
}
