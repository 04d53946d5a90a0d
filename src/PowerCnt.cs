/*
 * Each frame writes the charge count of the Move on the object named Player into a Text component.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerCnt : MonoBehaviour
{
    public GameObject PowerCnt_object;
    private Move Mv;
    Text Power_Text;
    void Start()
    {
        Power_Text = PowerCnt_object.GetComponent<Text>();
        Mv = GameObject.Find("Player").GetComponent<Move>();
    }

    // Update is called once per frame
    void Update()
    {
        Power_Text.text = "パワー : " + Mv.Charge;
    }
}
