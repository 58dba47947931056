/*
 * Lists the four HTTP methods a connection can use.
 */
namespace NCMB.Internal{
	internal enum ConnectType{
		GET,
		POST,
		PUT,
		DELETE,
	}
}
