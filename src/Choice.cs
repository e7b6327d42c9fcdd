namespace AbstractSpeechBox
{
    [System.Serializable]
    public class Choice
    {
        // The answer the player gave.
        public string playerChoice;
    }
}
