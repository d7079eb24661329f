/*
 * Reads a whole text file by virtual path, mapping it through the current request's
 * Server.MapPath, and returns null when the file does not exist. It needs HttpContext.Current, so
 * it only works while a request is being handled.
 */
using System.Web;
using System.IO;

namespace BraneLio.Common
{
    public class Files
    {

        public static string ReadFile(string relPath)
        {
            if (File.Exists(System.Web.HttpContext.Current.Server.MapPath(relPath)))
            {
                using (StreamReader myFile = new StreamReader(System.Web.HttpContext.Current.Server.MapPath(relPath)))
                    return myFile.ReadToEnd();
            }
            else
            {
                return null;
            }
        }
    }
}
