using UnityEngine;

public class PlayerBools : MonoBehaviour
{
    public bool Murdering;
    public bool CarryingCorpse;
    public bool Laughing;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
