using System;

namespace ZALVIRIO.SCADA.SuperSocket.Rpc
{
    /// <summary>
    /// The reply to a call. It counts as a success until it gets an Error (or IsSuccess is set
    /// false).
    /// </summary>
    public class BaseResponse
    {
        private Error _error;

        public string RequestId { get; set; }

        public bool IsSuccess { get; set; } = true;

        public Error Error
        {
            get { return _error; }
            set
            {
                _error = value;
                if (value != null) IsSuccess = false;
            }
        }

        public DateTime Timestamp { get; set; } = DateTime.Now;
    }

    /// <summary>
    /// A reply carrying data.
    /// </summary>
    public class Response<T> : BaseResponse
    {
        public T Data { get; set; }

        public Response()
        {
        }

        /// <summary>
        /// A copy of another reply.
        /// </summary>
        public Response(Response<T> response)
        {
            if (response == null) return;
            RequestId = response.RequestId;
            IsSuccess = response.IsSuccess;
            Error = response.Error;
            Timestamp = response.Timestamp;
            Data = response.Data;
        }
    }
}
