using Fungus;
using UnityEngine;

public class PlayAnim : MonoBehaviour
{

    public Flowchart flowchart;

    // Start is called before the first frame update
    void Start()
    {
    }

    public bool playAnim;
    public Animation anim;
    bool hasStarted;

    // Update is called once per frame
    void Update()
    {
        // Polls the flowchart flag until it first reads true, then plays "InterruptionAnim" once
        // and stops checking.
        if (!hasStarted)
            playAnim = flowchart.GetVariable<BooleanVariable>("playAnim").value;
        
        if (!hasStarted && playAnim)
        {
            anim.Play("InterruptionAnim");
            hasStarted = true;
        }
    }
}
