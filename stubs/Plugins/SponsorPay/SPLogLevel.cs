// Stand-in for the SponsorPay (Fyber) SDK's Unity plugin: its log levels.
namespace SponsorPay
{
    public enum SPLogLevel { Verbose, Debug, Info, Warn, Error }
}
