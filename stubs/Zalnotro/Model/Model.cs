// Stand-in for the Zalnotro ads SDK (not available here): the error and the event arguments of the ads.
using System;

namespace Zalnotro.Model
{
    public class ZalnotroError
    {
        public enum ErrorCode
        {
            INTERNAL_ERROR,
            MEDIATION_ERROR,
            INITIALIZE_ERROR,
            SERVER_SETTING_ERROR,
            INVALID_REQUEST,
            NETWORK_ERROR,
            NO_FILL,
            TIME_LIMIT,
            UNKNOWN_ERROR
        }

        public ErrorCode Code { get; private set; }
        public string Message { get; private set; }

        public ZalnotroError(ErrorCode code, string message)
        {
            Code = code;
            Message = message;
        }

        public override string ToString()
        {
            return Code + ": " + Message;
        }
    }

    public class ShowResult : EventArgs
    {
        public string UnitId { get; private set; }

        public ShowResult(string unitId)
        {
            UnitId = unitId;
        }

        public override string ToString()
        {
            return "UnitId: " + UnitId;
        }
    }

    public class ShowFailure : EventArgs
    {
        public string UnitId { get; private set; }
        public ZalnotroError Error { get; private set; }

        public ShowFailure(string unitId, ZalnotroError error)
        {
            UnitId = unitId;
            Error = error;
        }

        public override string ToString()
        {
            return "UnitId: " + UnitId + ", Error: " + Error;
        }
    }

    public class LoadFailure : EventArgs
    {
        public string UnitId { get; private set; }
        public ZalnotroError Error { get; private set; }

        public LoadFailure(string unitId, ZalnotroError error)
        {
            UnitId = unitId;
            Error = error;
        }

        public override string ToString()
        {
            return "UnitId: " + UnitId + ", Error: " + Error;
        }
    }

    public class RewardItem : EventArgs
    {
        public string UnitId { get; private set; }

        public RewardItem(string unitId)
        {
            UnitId = unitId;
        }

        public override string ToString()
        {
            return "UnitId: " + UnitId;
        }
    }

    public class UnitStatus
    {
        public string UnitId { get; private set; }
        public bool IsLoaded { get; private set; }

        public UnitStatus(string unitId, bool isLoaded)
        {
            UnitId = unitId;
            IsLoaded = isLoaded;
        }

        public override string ToString()
        {
            return "UnitId: " + UnitId + ", IsLoaded: " + IsLoaded;
        }
    }
}
