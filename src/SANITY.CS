using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Sanity : MonoBehaviour
{

    public AudioSource SanityTrack;
    public RawImage vignetteUI;
    public float transparency =  0f;
    public float spinerotation = 0f;
    public float armsrotation = 0f;
    public float twitch = 0f;
    public int sanitynumber = 0;
    public Text sanityindicator;
    public PlayerScriptByWelrerio mymovement;
    public Sanity SanityScript;
    public Texture normalface;
    public Texture lowsanotyface;
    public Material headmaterial;
    [SerializeField] private Transform spine;
    [SerializeField] private Transform leftarm;
    [SerializeField] private Transform rightarm;
    [SerializeField] private Transform head;
    public void SanityRetrieve()
    {
        sanitynumber = 100;
        StartCoroutine("facetwitch");
    }

    public void Start()
    {
        sanitynumber = 100;
        StartCoroutine("facetwitch");
    }

    void Update()

    {

        sanityreturn();
        spinereturn();
        armsrotationreturn();



        sanitynumber = Mathf.Clamp(sanitynumber, 0, 100);
        sanityindicator.text = sanitynumber.ToString() + "%";
        vignetteUI.color = new Color(0.0f, 0.0f, 0.0f, transparency);
    }
    void LateUpdate()
    {
        if (sanitynumber <= 90 && mymovement.enabled)
        {
            spine.transform.localRotation = Quaternion.Euler(spinerotation, 0f, 0f);
            leftarm.transform.localRotation = Quaternion.Euler(0f, 0f, armsrotation);
            rightarm.transform.localRotation = Quaternion.Euler(0f, 0f, armsrotation/-1f);

        }
        if (sanitynumber <= 40)
        {
            head.transform.localRotation = Quaternion.Euler(0f, 0f, twitch);
        }
        if (sanitynumber < 100)
        {
            headmaterial.SetTexture("_MainTex", lowsanotyface);
        }
        else
        {
            headmaterial.SetTexture("_MainTex", normalface);
        }
    }

    float sanityreturn()
    {

        if (sanitynumber <= 100)
        {
            transparency = 0f;
            SanityTrack.pitch = 1f;
        }

        if (sanitynumber <= 80)
        {
            transparency = 74f / 255f;
            SanityTrack.pitch = 0.9f;
        }

        if (sanitynumber <= 60)
        {
            transparency = 105f / 255f;
            SanityTrack.pitch = 0.8f;
        }

        if (sanitynumber <= 40)
        {
            transparency = 0.6686275f;
            SanityTrack.pitch = 0.7f;
        }

        if (sanitynumber <= 20)
        {
            transparency = 0.8686275f;
            SanityTrack.pitch = 0.6f;
        }

        if (sanitynumber <= 10)
        {
            transparency = 1f;
            SanityTrack.pitch = 0.5f;
        }

        return transparency;

    }

    float spinereturn()
    {

        if (sanitynumber <= 100)
        {
            spinerotation = 0;
        }

        if (sanitynumber <= 80)
        {
            spinerotation = 5;
        }

        if (sanitynumber <= 60)
        {
            spinerotation = 10;
        }

        if (sanitynumber <= 40)
        {
            spinerotation = 15;
        }

        if (sanitynumber <= 20)
        {
            spinerotation = 20;
        }

        if (sanitynumber <= 10)
        {
            spinerotation = 25;
        }

        return spinerotation;

    }

    float armsrotationreturn()
    {

        if (sanitynumber <= 80)
        {
            armsrotation = 70f;
        } 
        
        if (sanitynumber <= 60)
        {
            armsrotation = 65f;
        }    
        
        if (sanitynumber <= 40)
        {
            armsrotation = 60f;
        }    
        
        if (sanitynumber <= 20)
        {
            armsrotation = 55f;
        }   
        
        if (sanitynumber <= 10)
        {
            armsrotation = 55f;
        }

        return armsrotation;

    }

    IEnumerator facetwitch()
    {

         twitch = Random.Range(44.03f, -44.03f);
        yield return new WaitForSeconds(0.05f);
         twitch = 0f;
        yield return new WaitForSeconds(0.2f);
        twitch = 0f;
        StartCoroutine("facetwitch");
    }


}
