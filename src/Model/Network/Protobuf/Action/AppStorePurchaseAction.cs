/*
 * Carries an App Store receipt together with a sandbox flag. The constructor fills the
 * app_store_purchase_action field of Msg, ProtoMessage returns that field, and the required state
 * combines OnMap and MainMenu.
 */
using Planet.Enums;
using ProtoBuf;

namespace Planet.Model.Network.Protobuf.Action
{
    class AppStorePurchaseAction : ProtoAction
    {
        public AppStorePurchaseAction(string receipt, bool isSandbox)
        {
            // is_sandbox comes straight from the factory's isSandbox argument.
            Msg.app_store_purchase_action = new protocol.pAppStorePurchaseAction { receipt = receipt, is_sandbox = isSandbox };
        }

        public override protocol.pMessage.Type ProtoActionType
        {
            get { return protocol.pMessage.Type.app_store_purchase_action; }
        }

        protected override IExtensible ProtoMessage
        {
            get
            {
                return Msg.app_store_purchase_action;
            }
        }

        public override GameState RequiredGameState
        {
            get { return GameState.OnMap | GameState.MainMenu; }
        }
    }
}
