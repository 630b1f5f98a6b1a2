/*
 * Each achievement method reports one fixed achievement ID at 100, which Unity's Social API treats
 * as complete progress. The two Set methods post the given value as a score to one leaderboard
 * each. No method keeps state or reads the success flag passed to its callback.
 */
using UnityEngine;

/// <summary>
/// Reports achievements and leaderboard scores to Google Play Games through Unity's Social API.
/// </summary>
public class GPGSManager : MonoBehaviour {
	const string cash1m = "achievement_1m_cash";
	const string multiple10x = "achievement_10x_multiple";
	const string multiple25x = "achievement_25x_multiple";
	const string drift100k = "achievement_100k_drift";
	const string drift250k = "achievement_250k_drift";
	const string maxMultipleBoard = "leaderboard_max_multiple";
	const string maxDriftBoard = "leaderboard_max_drift";

	public void Cash1mAch()
	{
		Social.ReportProgress (cash1m, 100, success => { });
	}
	public void Multiple10xAch()
	{
		Social.ReportProgress (multiple10x, 100, success => { });
	}
	public void Multiple25xAch()
	{
		Social.ReportProgress (multiple25x, 100, success => { });
	}
	public void Drift100kAch()
	{
		Social.ReportProgress (drift100k, 100, success => { });
	}
	public void Drift250kAch()
	{
		Social.ReportProgress (drift250k, 100, success => { });
	}
	public void SetMaxMultiple(int multiple)
	{
		Social.ReportScore (multiple, maxMultipleBoard, success => { });
	}
	public void SetMaxDrift(int drift)
	{
		Social.ReportScore (drift, maxDriftBoard, success => { });
	}
}
