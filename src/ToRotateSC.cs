using UnityEngine;

public class ToRotateSC : MonoBehaviour
{

    public static ToRotateSC Instance;

    [SerializeField]
    private Transform ToRotateTransform;
    private void Start()
    {
        Instance = this;
    }


    public void adjustCharacterScaleIfLeft()
    {
        transform.localScale = new Vector2(-1f, 1f);
    }
    public void adjustCharacterScaleIfRight()
    {
        transform.localScale = new Vector2(1f, 1f);
    }


}
