/*
 * Animates the renderer material's _ChannelFactor vector each frame with three sine weights that
 * cycle every loopduration seconds.
 */
using UnityEngine;

public class Chader1AniDisp : MonoBehaviour
{

public float loopduration;

void Start () {
}

void Update () {
  float phase=Time.time/loopduration;
  float f1 = Mathf.Sin( phase *Mathf.PI*2.0f)*0.5f+0.25f;
  float f2 = Mathf.Sin((phase+1.0f/3.0f)*Mathf.PI*2.0f)*0.5f+0.25f;
  float f3 = Mathf.Sin((phase+2.0f/3.0f)*Mathf.PI*2.0f)*0.5f+0.25f;

  // The three sines are 120 degrees apart, so their sum is always 0.75 and fScale is always 4/3.
  float fScale = 1.0f / (f1+f2+f3);
  f1 *= fScale;
  f2 *= fScale;
  f3 *= fScale;

  GetComponent<Renderer>().material.SetVector("_ChannelFactor",new Vector4(f1, f2, f3 , 0));

}
}
