using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the ranking screen.
/// </summary>
public class RankData : MonoBehaviour
{
    public Text RankText;
    public Text EloScoreText;
    public Text DisplayNameText;
    /// <summary>
    /// Shown on the viewer's own row.
    /// </summary>
    public GameObject OwnMarker;

    public void Init(int rank, int eloScore, string displayName, Guid accountId, bool isOwn)
    {
        this.RankText.text = rank.ToString();
        this.EloScoreText.text = eloScore.ToString();
        this.DisplayNameText.text = displayName;
        this.OwnMarker.SetActive(isOwn);
    }

    public void Clear()
    {
        this.RankText.text = this.EloScoreText.text = this.DisplayNameText.text = string.Empty;
        this.OwnMarker.SetActive(false);
    }
}
