/*
 * Single-method contract that platform code implements to close the running application.
 */
namespace DorreRio.Dependencies
{
    public interface ICloseApp
    {
        void CloseApplication();
    }
}
