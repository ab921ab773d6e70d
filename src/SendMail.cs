/*
 * Builds a mailto URL with the arguments inserted as given and asks the OS to open it.
 */
using UnityEngine;

public class SendMail
{
    public void Send(string address, string subject, string body)
    {
        string email = string.Format("mailto:{0}?subject={1}&body={2}", address, subject, body);
        Application.OpenURL(email);
    }
}
