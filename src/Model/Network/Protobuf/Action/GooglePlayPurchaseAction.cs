/*
 * Carries a store receipt in google_play_purchase_action, and the factory also uses it for the iOS
 * billing platform. ProtoMessage returns the same field, and the required states are OnMap and
 * MainMenu.
 */
using Planet.Enums;
using ProtoBuf;

namespace Planet.Model.Network.Protobuf.Action
{
    class GooglePlayPurchaseAction : ProtoAction
    {
        public GooglePlayPurchaseAction(string receipt)
        {
            Msg.google_play_purchase_action = new protocol.pGooglePlayPurchaseAction { receipt = receipt };
        }

        public override protocol.pMessage.Type ProtoActionType
        {
            get { return protocol.pMessage.Type.google_play_purchase_action; }
        }

        protected override IExtensible ProtoMessage
        {
            get
            {
                return Msg.google_play_purchase_action;
            }
        }

        public override GameState RequiredGameState
        {
            get { return GameState.OnMap | GameState.MainMenu; }
        }
    }
}
