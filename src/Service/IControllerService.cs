/*
 * Declares a device controller contract: connect, open or close a numbered gateway, switch red or
 * green, and read numbered inputs.
 */
namespace ElraRex.Service
{
    // 定义设备接口
    public interface IControllerService
    {

        void Connect();

        void OpenGateway(int n);

        void CloseGateway(int n);

        void Red();

        void Green();

        bool ReadIn(int n);

        bool ReadIn4();
    }
}
