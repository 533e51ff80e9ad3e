
/*
 * Enums backed by short that name a packet cipher method and a cipher level.
 */
namespace Packet
{
    public enum CryptType : short {
        None = 0,
        XOR,
        SHUFFLE
    }

    public enum CryptLevel : short {
        None = 0,
        Default,
        Custom
    }

}
