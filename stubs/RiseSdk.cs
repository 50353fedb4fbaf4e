// Stand-in for the RiseSdk ad service, which can't be had here: it shows no ad and only notes each
// request.
using System.Collections.Generic;

public class RiseSdk
{
    public static readonly RiseSdk Instance = new RiseSdk();
    public List<string> requests = new List<string>();

    public void ShowAd(string tag)
    {
        requests.Add(tag);
    }
}
