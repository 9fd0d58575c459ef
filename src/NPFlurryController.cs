/*
 * Static wrappers over Prime31's FlurryAnalytics: Init starts a session, and the report methods
 * log named events, one of them with a single parameter.
 */
using UnityEngine;
using Prime31;

public static class NPFlurryController
{

	public static void Init()
	{
        FlurryAnalytics.startSession("YOUR_FLURRY_API_KEY");
	}

    public static void ReportSingleEvent(string eventName) 
	{
		FlurryAnalytics.logEvent(eventName);
	}

	public static void ReportPieChartEvent(string eventName, string activityName, string itemName)
	{
		var parameters = new System.Collections.Generic.Dictionary<string, string>();
        // activityName becomes the parameter key and itemName its value.
        parameters.Add(activityName, itemName);
		FlurryAnalytics.logEvent(eventName, parameters);
	}

}
