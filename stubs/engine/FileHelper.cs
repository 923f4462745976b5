// Stands in for the engine that recovers a file ('*' path) out of an image: recovers nothing, gives the path back.
namespace DORREVEX.DF.PythonInterface
{
    public static class FileHelper
    {
        public static string RecoveryFile(string path)
        {
            return path;
        }
    }
}
