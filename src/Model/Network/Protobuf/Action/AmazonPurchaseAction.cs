/*
 * Carries an Amazon store receipt. The constructor sets the amazon_purchase_action field of the
 * shared Msg, ProtoMessage hands back that field, and the required state combines OnMap and
 * MainMenu.
 */
using Planet.Enums;
using ProtoBuf;
using protocol;

namespace Planet.Model.Network.Protobuf.Action
{
    class AmazonPurchaseAction : ProtoAction
    {
        public AmazonPurchaseAction(string receipt)
        {
            Msg.amazon_purchase_action = new pAmazonPurchaseAction { receipt = receipt };
        }

        public override pMessage.Type ProtoActionType
        {
            get { return pMessage.Type.amazon_purchase_action; }
        }

        protected override IExtensible ProtoMessage
        {
            get
            {
                return Msg.amazon_purchase_action;
            }
        }

        public override GameState RequiredGameState
        {
            get { return GameState.OnMap | GameState.MainMenu; }
        }
    }
}
