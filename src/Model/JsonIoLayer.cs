/*
 * Storage contract for one JSON string: read it, overwrite it, or delete it.
 */
namespace Assets.Scripts.Model
{
    public interface JsonIoLayer
    {
        string Read();
        void Write(string json);
        void Delete();
    }
}
