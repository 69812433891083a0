// Stand-in for Cafe Bazaar's Poolakey billing SDK (Bazaar.Poolakey and Bazaar.Poolakey.Data; the
// SDK, the Bazaar app and its payment service are not available here). A billing stand-in that never
// takes a payment: every answer comes on a later frame through UnityEngine.Engine.Later, a connection
// always succeeds, and a purchase answers unpaid (Failure) unless a test's own code has set
// Payment.NextPurchasePaid (then that one purchase succeeds with a fresh purchase token and the flag
// clears itself). Consume succeeds once for each token this stand-in issued. No signature is
// checked: the public key given to SecurityCheck.Enable is only kept. Result status is the game's
// own Bazaar.Data.Status (src/Bazaar/Data/Status.cs).

using System;
using System.Collections.Generic;
using Bazaar.Poolakey.Data;
using UnityEngine;
using Status = global::Bazaar.Data.Status;

namespace Bazaar.Poolakey
{
    /// <summary>The signature check setting; the stand-in only keeps the key.</summary>
    public class SecurityCheck
    {
        public readonly string rsaPublicKey;

        private SecurityCheck(string rsaPublicKey)
        {
            this.rsaPublicKey = rsaPublicKey;
        }

        public static SecurityCheck Enable(string rsaPublicKey)
        {
            return new SecurityCheck(rsaPublicKey);
        }
    }

    public class PaymentConfiguration
    {
        public readonly SecurityCheck securityCheck;

        public PaymentConfiguration(SecurityCheck securityCheck)
        {
            this.securityCheck = securityCheck;
        }
    }

    /// <summary>A connection to the billing service.</summary>
    public class Payment
    {
        /// <summary>
        /// Test hook of the stand-in (not part of the SDK): when true, the next Purchase is paid and
        /// the flag goes back to false. Nothing in the game or the host sets it.
        /// </summary>
        public static bool NextPurchasePaid;

        private static int lastTokenNumber;
        private static readonly HashSet<string> unconsumedTokens = new HashSet<string>();

        private readonly PaymentConfiguration configuration;
        private bool connected;

        public Payment(PaymentConfiguration configuration)
        {
            this.configuration = configuration;
        }

        /// <summary>Answers Success on the next frame; from then on the payment is connected.</summary>
        public void Connect(Action<Result<bool>> callback)
        {
            Engine.Later(() =>
            {
                connected = true;
                callback?.Invoke(new Result<bool>(Status.Success, "connected to the billing stand-in", true));
            });
        }

        public void Disconnect()
        {
            connected = false;
        }

        /// <summary>
        /// On the next frame: onStart, then onComplete. Unpaid (Failure) unless NextPurchasePaid was
        /// set when this was called; Failure too when the payment is not connected by then.
        /// </summary>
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
                onStart?.Invoke(new Result<PurchaseInfo>(Status.Success, "purchase flow started",
                    new PurchaseInfo(null, productId)));
                if (!paid)
                {
                    onComplete?.Invoke(new Result<PurchaseInfo>(Status.Failure,
                        "unpaid: the billing stand-in never takes a payment", null));
                    return;
                }
                lastTokenNumber++;
                string token = "purchase-token-" + lastTokenNumber;
                unconsumedTokens.Add(token);
                onComplete?.Invoke(new Result<PurchaseInfo>(Status.Success, "purchased",
                    new PurchaseInfo(token, productId)));
            });
        }

        /// <summary>Answers Success on the next frame for an unconsumed token this stand-in issued, Failure otherwise.</summary>
        public void Consume(string purchaseToken, Action<Result<bool>> callback)
        {
            Engine.Later(() =>
            {
                if (!connected)
                {
                    callback?.Invoke(new Result<bool>(Status.Failure, "not connected to the billing service", false));
                    return;
                }
                if (purchaseToken != null && unconsumedTokens.Remove(purchaseToken))
                    callback?.Invoke(new Result<bool>(Status.Success, "consumed", true));
                else
                    callback?.Invoke(new Result<bool>(Status.Failure, "unknown or already consumed purchase token", false));
            });
        }
    }
}

namespace Bazaar.Poolakey.Data
{
    /// <summary>The answer to a billing call.</summary>
    public class Result<T>
    {
        public Status status;
        public string message;
        public string stackTrace;
        public T data;

        public Result(Status status, string message, T data)
        {
            this.status = status;
            this.message = message;
            this.stackTrace = "";
            this.data = data;
        }

        public override string ToString()
        {
            return "Result(status: " + status + ", message: " + message + ", data: " + data + ")";
        }
    }

    /// <summary>A product of the store.</summary>
    public class SKUDetails
    {
        public enum Type
        {
            inApp,
            subscription
        }

        public string sku;
        public Type type;
        public string title;
        public string price;

        public override string ToString()
        {
            return "SKUDetails(sku: " + sku + ", type: " + type + ", title: " + title + ", price: " + price + ")";
        }
    }

    /// <summary>A purchase the store reported.</summary>
    public class PurchaseInfo
    {
        public string purchaseToken;
        public string productId;

        public PurchaseInfo(string purchaseToken, string productId)
        {
            this.purchaseToken = purchaseToken;
            this.productId = productId;
        }

        public override string ToString()
        {
            return "PurchaseInfo(productId: " + productId + ", purchaseToken: " + purchaseToken + ")";
        }
    }
}
