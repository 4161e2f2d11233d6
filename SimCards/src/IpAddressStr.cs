namespace SimCards
{
    /// <summary>
    /// A local address and the name of its network interface.
    /// </summary>
    public class IpAddressStr
    {
        public string IP { get; set; }
        public string Den { get; set; }
    }
}
