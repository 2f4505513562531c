/*
 * Backend base addresses, the API path suffix, and the organizations endpoint.
 */
namespace QCPRClassroom.Constants
{
    public class ApiConstants
    {
        public static readonly string ApiServerLocalDevelopment = "http://10.184.34.92:8080/";
        public static string ApiServerChina => "https://classroom-api-cn.example/";
        public static string ApiServerDefault => "https://classroom-api.example/";
        public static readonly string ApiEndpointSuffix = "api/";

        /// <summary>
        /// Always builds on ApiServerDefault, never the China or local server, and writes the api/
        /// segment itself rather than using ApiEndpointSuffix.
        /// </summary>
        public static string GetOrganziationUrl()
        {
            return ApiServerDefault + "api/organizations";
        }
    }
}
