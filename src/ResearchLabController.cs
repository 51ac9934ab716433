using UnityEngine;

using Game;

/// <summary>
/// Holds three star gauges, but nothing in this class sets their ratings.
/// </summary>
class ResearchLabController : MonoBehaviour
{

    public StarGaugeController damage;
    public StarGaugeController range;
    public StarGaugeController accuracy;


	// Use this for initialization
	void Start ()
    {

    }
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
