/*
 * Holds the rank, name, score and photo widgets of one leaderboard row.
 */
using UnityEngine;

public class LeaderBordItem : MonoBehaviour
{

    public UILabel rank;
    public UILabel name;
    public UILabel score;
    public UITexture photo;
}
