/*
 * Shared compile-time values; PIC_PATH also prefixes the erp.ini path used by ErpConfig.
 */
namespace ElraRex.Utils;

public class Constants
{
    public const string PIC_PATH = "./";

    public const int PAGE_SIZE = 20;

    public const int TRY_NUM = 100;

    public const int GATEWAY_PRESS_TIME = 500;

    public const string SERVER_URL = "http://parking-server.example";
}
