/*
 * Holds four arrow object references and has no behaviour.
 */
using UnityEngine;
public class MoveDirectionCtrl : MonoBehaviour {
	public GameObject arrow_0;
	public GameObject arrow_1;
	public GameObject arrow_2;
	public GameObject arrow_3;
}
