/*
 * Callbacks receiving an HTTP status code, a string or byte-array response, and an exception.
 */
namespace NCMB {
	internal delegate void HttpClientCallback(int statusCode, string responseData, NCMBException e);
	internal delegate void HttpClientFileDataCallback(int statusCode, byte[] responseData, NCMBException e);
}
