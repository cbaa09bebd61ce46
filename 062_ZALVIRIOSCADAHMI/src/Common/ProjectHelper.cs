/*
 * Asks an HMI server on the fixed local port 7683 to create a named project by sending it a JSON
 * PUT request.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;

namespace ZALVIRIO.SCADA.HMI.Common
{
    public class ProjectHelper
    {
        public static bool AddProject(string name)
        {
            try
            {
                System.Net.Http.HttpContent httpContent = new StringContent(@"{""name"": """ + name + @"""}");
                httpContent.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                httpContent.Headers.ContentType.CharSet = "utf-8";
                HttpClient client = new HttpClient();
                // Result blocks until the response arrives, and any status code counts as success;
                // only a thrown exception, such as a failed connection, makes the method return
                // false.
                string status = client.PutAsync("http://localhost:7683/api/projects/project", httpContent).Result.StatusCode.ToString();
                return true;
            }
            catch (Exception e)
            {
                return false;
            }
           
        }
    }
}
