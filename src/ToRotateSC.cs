/*
 * Sets the facing of an assigned transform, reached through a static instance, by writing -1 or 1
 * to its X scale.
 */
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
        ToRotateTransform.localScale = new Vector3(-1f, 1f, 1f);
    }
    public void adjustCharacterScaleIfRight()
    {
        ToRotateTransform.localScale = new Vector3(1f, 1f, 1f);
    }


}
