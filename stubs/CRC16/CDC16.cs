// Stand-in for the vendor library CRC16 (class CRC16.CDC16), which no registry serves.
// Variant: CRC-16/ARC (IBM): polynomial 0x8005 reflected (0xA001), initial value 0x0000,
// input and output reflected, no final XOR; check value of "123456789" = 0xBB3D.
// ComputeChecksumBytes returns the two bytes low byte first (as BitConverter.GetBytes on a
// little-endian machine); Callazo_ATM.Comandos_rev_1 sends them in that order.
namespace CRC16
{
    public class CDC16
    {
        public byte[] ComputeChecksumBytes(byte[] bytes)
        {
            ushort crc = 0;
            foreach (byte b in bytes)
            {
                crc ^= b;
                for (int i = 0; i < 8; i++)
                    crc = (ushort)((crc & 1) != 0 ? (crc >> 1) ^ 0xA001 : crc >> 1);
            }
            return new byte[] { (byte)crc, (byte)(crc >> 8) };
        }
    }
}
