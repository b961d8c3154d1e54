/*
 * Declares the settings a client reads after protocol setup: text and nickname limits, timings in
 * ticks, movement limits, store lists and feature flags, with an Init method that takes a
 * pProtocolSettings. Only Purchases, Exchanges and PurchaseValidationRetryInterval have setters;
 * every other member is get-only.
 */
namespace Planet.Model.Options
{
    using System.Collections.Generic;

    using protocol;
    using UnityEngine;

    public interface ISetupProtocolSettings
    {
        int ChatMessageMaxLength { get; }
        long PingIntervalInTicks { get; }
        long KeepAliveTimeoutInTicks { get; }
        int MinNicknameLength { get; }
        int MaxNicknameLength { get; }
        int MaxSubscribedChunk { get; }
        long MaxIdleTimeInTicks { get; }

        float MinTimeBetweenMoveActionInSeconds { get; }

        /// <summary>
        /// Int counterpart of the float seconds member above; its type does not state a unit.
        /// </summary>
        int MinTimeBetweenMoveAction { get; }
        Vector3 MaxSpeed { get; }
        float BaseDigTime { get; }
        float InteractionDistance { get; }
        string FacebookAppId { get; }
        List<pProduct> Purchases { get; set; }
        List<pExchange> Exchanges { get; set; }
        long PurchaseValidationRetryInterval { get; set; }
        bool RemoveAdsWithAnyPurchase { get; }
        
        bool DisableNewBlockTypes { get; }

        void Init(pProtocolSettings protocolSettings);
    }
}
