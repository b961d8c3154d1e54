/*
 * Keeps the limits and store data the server sends when the protocol is set up. Init copies them
 * from pProtocolSettings, converting second counts into TimeSpan ticks and the move interval into
 * seconds. It also lowers the user's chunklet look radius in the options service to fit the
 * server's chunk budget. The movement speed, dig time and interaction distance are fixed in the
 * constructor and not taken from the server. Until Init runs, the server-fed properties keep their
 * defaults.
 */
using protocol;
using System;
using System.Collections.Generic;
using Planet.Service.Options;
using UnityEngine;

namespace Planet.Model.Options
{
    public class SetupProtocolSettings : ISetupProtocolSettings
    {
        private readonly IOptionsService _optionsService;

        int _minTimeBetweenMoveAction;
        readonly float _interactionDistance;
        readonly float _baseDigTime;

        public SetupProtocolSettings(IOptionsService optionsService)
        {
            MaxSpeed = new Vector3(6f, 30f, 6f);

            _optionsService = optionsService;

            _baseDigTime = 2.2f;
            _interactionDistance = 10f;
        }

        public string FacebookAppId { get; private set; }

        public float BaseDigTime
        {
            get { return _baseDigTime; }
        }

        public float InteractionDistance
        {
            get { return _interactionDistance; }
        }

        public int ChatMessageMaxLength { get; private set; }

        public long PingIntervalInTicks { get; private set; }

        public long KeepAliveTimeoutInTicks { get; private set; }

        public int MinNicknameLength { get; private set; }

        public int MaxNicknameLength { get; private set; }

        public Vector3 MaxSpeed { get; private set; }

        public int MaxSubscribedChunk { get; private set; }

        public long MaxIdleTimeInTicks { get; private set; }

        public float MinTimeBetweenMoveActionInSeconds { get; private set; }

        public bool DisableNewBlockTypes { get; private set; }

        public int MinTimeBetweenMoveAction
        {
            get { return _minTimeBetweenMoveAction; }
            private set
            {
                // Setting the milliseconds also refreshes the seconds copy, so that 250 becomes
                // 0.25 and the two values never disagree.
                _minTimeBetweenMoveAction = value;
                MinTimeBetweenMoveActionInSeconds = _minTimeBetweenMoveAction * 0.001f;
            }
        }

        public List<pProduct> Purchases { get; set; }

        public long PurchaseValidationRetryInterval { get; set; }

        public List<pExchange> Exchanges { get; set; }

        public bool RemoveAdsWithAnyPurchase { get; private set; }

        public void Init(pProtocolSettings protocolSettings)
        {
            ChatMessageMaxLength = protocolSettings.max_chat_message_length;
            // One second is 10,000,000 ticks, so a 30-second timeout becomes 300,000,000.
            KeepAliveTimeoutInTicks = protocolSettings.keep_alive_timeout_in_sec * TimeSpan.TicksPerSecond;
            PingIntervalInTicks = protocolSettings.ping_interval_in_sec * TimeSpan.TicksPerSecond;
            MinNicknameLength = protocolSettings.min_nickname_length;
            MaxNicknameLength = protocolSettings.max_nickname_length;
            MaxSubscribedChunk = protocolSettings.max_subscribed_chunks;
            MinTimeBetweenMoveAction = protocolSettings.min_time_between_move_actions_in_millis;
            MaxIdleTimeInTicks = protocolSettings.idle_timeout_in_sec * TimeSpan.TicksPerSecond;

            // The radius is the smaller of the user's value and (truncated
            // sqrt(MaxSubscribedChunk) - 1) / 2, then clamped between 2 and the device cap. For
            // example, 81 chunks give (9 - 1) / 2 = 4, so a stored 6 becomes 4, and on a device
            // capped at 2 it becomes 2. The lower bound wins, so 9 chunks give 1 but the result is
            // still 2.
            _optionsService.SetChunkletLookRadius(MathU.Clamp(MathU.Min(_optionsService.Options.ChunkletLookRadius,
                ((int) MathU.Sqrt(MaxSubscribedChunk) - 1) / 2), 2, _optionsService.Options.MaxChunkletRadius));

            FacebookAppId = protocolSettings.facebook_app_id;

            Purchases = protocolSettings.products;
            Exchanges = protocolSettings.exchanges;

            PurchaseValidationRetryInterval = protocolSettings.purchase_retry_interval;

            RemoveAdsWithAnyPurchase = protocolSettings.purchase_removes_ads;

            DisableNewBlockTypes = protocolSettings.disable_new_block_types;
        }
    }
}
