/*
 * Shows a rating by switching star sprites between animation 0 and animation 1.
 */
using UnityEngine;

public class StarGaugeController : MonoBehaviour
{
    
    
    public int rating;
    public PackedSprite[] stars;


	// Use this for initialization
	void Start ()
    {
        setRating(rating);
	}

    public void setRating(int rating)
    {
        this.rating = rating;
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].PlayAnim(0);
        }

        // Rating 3 with 5 stars lights stars 0 to 2; ratings above the star count light every
        // star.
        for (int i = 0; i < rating && i < stars.Length; i++)
        {
            stars[i].PlayAnim(1);
        }
    }

}
