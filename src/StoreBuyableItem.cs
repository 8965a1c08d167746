/*
 * Holds the float price of one store item, set in the editor.
 */
using UnityEngine;

public class StoreBuyableItem : MonoBehaviour
{
	public float price;

	public StoreBuyableItem()
	{
	}
}
