/*
 * Animates one coin dropping into the piggy bank. Anim sets the current centre-coin sprite and a
 * fixed start position, then AnimCo moves the coin along two local iTween paths of 0.35 s each and
 * turns it about y. Last, it calls PiggyBank.instance.pigAnim and destroys itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PostCoin : MonoBehaviour {

    // Use this for initialization
    void Start () {
    }

    public void Anim(){
        GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite> ("coin_" + Main.instance.getCenterCoinNo());

        this.transform.localPosition = new Vector3(-450.68f, -125.65f, 0f);
        StartCoroutine(AnimCo());
    }
    IEnumerator AnimCo(){
        Vector3[] movepath = new Vector3[4];
        movepath[0].Set(-356f, 54f, 0f);
        movepath[1].Set(-303.39f, 80.6f, 0f);
        movepath[2].Set(-252.28f, 31.21f, 0f);
        movepath[3].Set(-224.17f, -100.2f, 0f);


        iTween.MoveTo(this.gameObject, iTween.Hash(new object[] { "path", movepath, "time", 0.35f , "islocal", true, "movetopath", false, "easetype", iTween.EaseType.linear }));
        yield return new WaitForSeconds(0.35f);

        movepath = new Vector3[4];
        movepath[0].Set(-163.19f, 25.63f, 0f);
        movepath[1].Set(-102.84f, 106.34f, 0f);
        movepath[2].Set(-34.61f, 110.15f, 0f);
        movepath[3].Set(-14.037f, 0f, 0f);

        iTween.MoveTo(this.gameObject, iTween.Hash(new object[] { "path", movepath, "time", 0.35f , "islocal", true, "movetopath", false, "easetype", iTween.EaseType.linear }));
        // The rotation starts only 0.1 s into the second path, and the destroy comes at 0.4 s,
        // after that 0.35 s path has finished.
        yield return new WaitForSeconds(0.1f);

        iTween.RotateTo(this.gameObject, iTween.Hash(new object[] { "y", 71f, "time", 0.1f, "easetype", iTween.EaseType.linear }));
        yield return new WaitForSeconds(0.3f);
        PiggyBank.instance.pigAnim();
        Destroy(this.gameObject);
    }



    // Update is called once per frame
    void Update () {
    }
}
