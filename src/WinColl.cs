using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Player car: counts crashes, points the arrow at the target marker and reports a win when stopped
/// in the zone.
/// </summary>
public class WinColl : MonoBehaviour {

    public GameObject[] winzone;
    public Vector3 forST;
    public GameObject strelka;
    public GameObject marker;
    public int crush;
    public Text CrushText;

    private Rigidbody carRigidbody;

	// Use this for initialization
	void Start () {
        crush = 0;

        Debug.Log(PlayerPrefs.GetInt("LevelCurrent"));
        carRigidbody = GetComponent<Rigidbody>();
        
        // LevelCurrent is 1-based, so level 1 enables winzone[0]; a missing key reads 0 and gives
        // index -1.
        winzone[PlayerPrefs.GetInt("LevelCurrent")-1].SetActive(true);
        // Находит объект на сцене, удобнее искать точки по имени
        marker = GameObject.Find("marker"+PlayerPrefs.GetInt("LevelCurrent").ToString());
        forST = GameObject.Find("marker" + PlayerPrefs.GetInt("LevelCurrent").ToString()).transform.position;
	}
    void OnTriggerStay(Collider col)
    {
        // Проверка зоны триггера
        if(col.gameObject.name == "analpinetration")
        {
            Debug.Log("LOLO");
            // проверка на то, что бы машина полностью остановилась
            if (carRigidbody.velocity.magnitude <= 0.1f)
            {
                // Вызов фугкции из игрового менеджера
                GameObject.Find("GameManager").GetComponent<GameManager>().Win();
                
            }
        }
    }
    /// <summary>
    /// Every collision counts, whatever it hits; the second one calls Lose.
    /// </summary>
    void OnCollisionEnter(Collision collider)
    {
        crush++;
        // Equality check, so Lose fires once, not again on later hits.
        if(crush == 2)
        {
            GameObject.Find("GameManager").GetComponent<GameManager>().Lose();
        }
    }
	// Update is called once per frame
	void Update () {
        // Указание на цель
        strelka.transform.LookAt(forST);
        CrushText.text = "Crush: " + crush.ToString() + "/2";
	}
}
