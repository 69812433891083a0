// Stand-in for Cafe Bazaar's Poolakey billing SDK (Bazaar.Poolakey and Bazaar.Poolakey.Data; the
// SDK, the Bazaar app and its payment service are not available here). A billing stand-in that never
// takes a payment: every answer comes on a later frame through UnityEngine.Engine.Later, a connection
// always succeeds, and a purchase answers unpaid (Failure) unless a test's own code has set
// Payment.NextPurchasePaid (then that one purchase succeeds with a fresh purchase token and the flag
// clears itself). Consume succeeds once for each token this stand-in issued. No signature is
// checked: the public key given to SecurityCheck.Enable is dropped. Result status is the game's own
// Bazaar.Data.Status (src/Bazaar/Data/Status.cs).
using System;
using System.Collections.Generic;
using Bazaar.Poolakey.Data;
using UnityEngine;
using Status = global::Bazaar.Data.Status;

namespace Bazaar.Poolakey
{
    public class SecurityCheck
    {
        public static SecurityCheck Enable(string rsaPublicKey) => new SecurityCheck();
    }

    public class PaymentConfiguration
    {
        public PaymentConfiguration(SecurityCheck securityCheck) { }
    }

    public class Payment
    {
        /// Test hook of the stand-in (not part of the SDK): when true, the next Purchase is paid and
        /// the flag goes back to false. Nothing in the game or the host sets it.
        public static bool NextPurchasePaid;

        private static int lastTokenNumber;
        private static readonly HashSet<string> unconsumedTokens = new HashSet<string>();

        private bool connected;

        public Payment(PaymentConfiguration configuration) { }

        /// Answers Success on the next frame; from then on the payment is connected.
        public void Connect(Action<Result<bool>> callback)
        {
            Engine.Later(() =>
            {
                connected = true;
                callback?.Invoke(new Result<bool>(Status.Success, "connected to the billing stand-in", true));
            });
        }

        public void Disconnect() { connected = false; }

        /// On the next frame: onStart, then onComplete. Unpaid (Failure) unless NextPurchasePaid was
        /// set when this was called; Failure too when the payment is not connected by then.
        public void Purchase(string productId, SKUDetails.Type type, Action<Result<PurchaseInfo>> onStart,
            Action<Result<PurchaseInfo>> onComplete, string payload)
        {
            bool paid = NextPurchasePaid;
            NextPurchasePaid = false;
            Engine.Later(() =>
            {
                if (!connected)
                {
                    onComplete?.Invoke(new Result<PurchaseInfo>(Status.Failure, "not connected to the billing service", null));
                    return;
                }
                onStart?.Invoke(new Result<PurchaseInfo>(Status.Success, "purchase flow started", new PurchaseInfo(null, productId)));
                if (!paid)
                {
                    onComplete?.Invoke(new Result<PurchaseInfo>(Status.Failure, "unpaid: the billing stand-in never takes a payment", null));
                    return;
                }
                string token = "purchase-token-" + ++lastTokenNumber;
                unconsumedTokens.Add(token);
                onComplete?.Invoke(new Result<PurchaseInfo>(Status.Success, "purchased", new PurchaseInfo(token, productId)));
            });
        }

        /// On the next frame: Success for an unconsumed token this stand-in issued, Failure otherwise.
        public void Consume(string purchaseToken, Action<Result<bool>> callback)
        {
            Engine.Later(() =>
            {
                if (!connected)
                    callback?.Invoke(new Result<bool>(Status.Failure, "not connected to the billing service", false));
                else if (purchaseToken != null && unconsumedTokens.Remove(purchaseToken))
                    callback?.Invoke(new Result<bool>(Status.Success, "consumed", true));
                else
                    callback?.Invoke(new Result<bool>(Status.Failure, "unknown or already consumed purchase token", false));
            });
        }
    }
}

namespace Bazaar.Poolakey.Data
{
    public class Result<T>
    {
        public Status status;
        public string message;
        public string stackTrace = "";
        public T data;

        public Result(Status status, string message, T data)
        {
            this.status = status;
            this.message = message;
            this.data = data;
        }

        public override string ToString() => "Result(status: " + status + ", message: " + message + ", data: " + data + ")";
    }

    public class SKUDetails
    {
        public enum Type { inApp }
    }

    public class PurchaseInfo
    {
        public string purchaseToken;
        public string productId;

        public PurchaseInfo(string purchaseToken, string productId)
        {
            this.purchaseToken = purchaseToken;
            this.productId = productId;
        }

        public override string ToString() => "PurchaseInfo(productId: " + productId + ", purchaseToken: " + purchaseToken + ")";
    }
}
