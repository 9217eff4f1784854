/*
 * Copies CashManager.visualizedCashValue into the attached Text once in Start, then again on every
 * physics step.
 */
using UnityEngine;
using UnityEngine.UI;

public class CashVisualizer : MonoBehaviour {

    Text label;

    void Awake()
    {
        label = GetComponent<Text>();
    }

	void Start () {
        label.text = CashManager.visualizedCashValue.ToString();
	}
	
	void FixedUpdate () {
        label.text = CashManager.visualizedCashValue.ToString();
	}
}
