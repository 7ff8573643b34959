/*
 * The three HTTP verbs a request can use: GET, POST and DELETE.
 */
namespace Facebook.Unity
{
    public enum HttpMethod
    {
        GET,
        POST,
        DELETE,
    }
}
