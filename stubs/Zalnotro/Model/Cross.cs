// Stand-in for the Zalnotro ads SDK (not available here): the event arguments of the cross promotion.
using System;

namespace Zalnotro.Model.Cross
{
    public class BannerResult : EventArgs
    {
        public string Type { get; private set; }

        public BannerResult(string type)
        {
            Type = type;
        }

        public override string ToString()
        {
            return "Type: " + Type;
        }
    }

    public class BannerCloseResult : EventArgs
    {
        public string Type { get; private set; }

        public BannerCloseResult(string type)
        {
            Type = type;
        }

        public override string ToString()
        {
            return "Type: " + Type;
        }
    }

    public class BannerFailure : EventArgs
    {
        public string Type { get; private set; }
        public Zalnotro.Model.ZalnotroError Error { get; private set; }

        public BannerFailure(string type, Zalnotro.Model.ZalnotroError error)
        {
            Type = type;
            Error = error;
        }
    }

    public class InitializationFailure : EventArgs
    {
        public Zalnotro.Model.ZalnotroError Error { get; private set; }

        public InitializationFailure(Zalnotro.Model.ZalnotroError error)
        {
            Error = error;
        }
    }
}
