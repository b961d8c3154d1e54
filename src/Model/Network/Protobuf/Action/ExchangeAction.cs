/*
 * Sends an exchange request as an id and an amount in exchange_action, with OnMap and MainMenu as
 * its required states.
 */
using Planet.Enums;
using ProtoBuf;
using protocol;

namespace Planet.Model.Network.Protobuf.Action
{
    class ExchangeAction : ProtoAction
    {
        /// <summary>
        /// The skinId argument is stored as exchange_id; the factory passes its exchangeId here.
        /// </summary>
        public ExchangeAction(int skinId, int amount)
        {
            var pExchangeAction = new pExchangeAction { exchange_id = skinId, amount = amount };
            Msg.exchange_action = pExchangeAction;
        }

        public override pMessage.Type ProtoActionType
        {
            get { return pMessage.Type.exchange_action; }
        }

        protected override IExtensible ProtoMessage
        {
            get
            {
                return Msg.exchange_action;
            }
        }

        public override GameState RequiredGameState
        {
            get { return GameState.OnMap | GameState.MainMenu; }
        }
    }
}
