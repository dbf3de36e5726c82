using UnityEngine;
using UnityEngine.Networking;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// Posts form fields to the analytics web service, whose address the host gives through
/// AndroidInterface.getBaseURL.
/// </summary>
public class WSHelper
{
    static WSHelper _instance;

    public string baseURL = string.Empty;

    public delegate void ResponseCallback(JSONNode response, string error);

    public static WSHelper sharedInstance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new WSHelper();
            }
            return _instance;
        }
    }

    //Calls back with the parsed reply and null, or with null and the error
    public IEnumerator getResponseFromURl(string path, Dictionary<string, object> fields, ResponseCallback callback)
    {
        WWWForm form = new WWWForm();
        foreach (KeyValuePair<string, object> field in fields)
        {
            form.AddField(field.Key, field.Value.ToString());
        }

        using (UnityWebRequest www = UnityWebRequest.Post(baseURL + path, form))
        {
            yield return www.SendWebRequest();

            if (www.error == null)
            {
                callback(JSON.Parse(www.downloadHandler.text), null);
            }
            else
            {
                callback(null, www.error);
            }
        }
    }
}
