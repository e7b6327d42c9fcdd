/*
 * An empty component whose type alone marks an object as a speech box.
 */
using UnityEngine;

namespace AbstractSpeechBox
{
    public class SpeechBox : MonoBehaviour
    {
    }
}
