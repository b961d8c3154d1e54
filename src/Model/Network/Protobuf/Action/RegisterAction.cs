/*
 * Builds the account registration message in guest or Facebook form, chosen by constructor, and
 * sets the credential type to match. Only the block for that type is filled. ToString reads the
 * block named by the type and returns a fixed text for any other value. The action needs Init or
 * Account and has Logging turned on.
 */
using Planet.Enums;
using ProtoBuf;
using protocol;

namespace Planet.Model.Network.Protobuf.Action
{
    public class RegisterAction : ProtoAction
    {
        /// <summary>
        /// Guest form: the device id is always set, but the nickname is set only when name is
        /// neither null nor empty, so an empty name leaves the field unset.
        /// </summary>
        public RegisterAction(string deviceId, string name)
        {
            var pRegisterAction = new pRegisterAction { type = pCredentialsType.GUEST };
            var pGuestRegisterCredentials = new pGuestRegisterCredentials
                {
                    device_id = deviceId
                };
            if (!string.IsNullOrEmpty(name))
                pGuestRegisterCredentials.nickname = name;

            pRegisterAction.guest_register_credentials = pGuestRegisterCredentials;
            Msg.register_action = pRegisterAction;
        }

        /// <summary>
        /// Facebook form: all four values are assigned as given, with no check on the name. The
        /// parameter order is id, name, token, device.
        /// </summary>
        public RegisterAction(string fbId, string fbName, string accessToken, string deviceId)
        {
            var pRegisterAction = new pRegisterAction { type = pCredentialsType.FACEBOOK };
            var pFacebookRegisterCredentials = new pFacebookRegisterCredentials
                {
                    facebook_id = fbId,
                    nickname = fbName,
                    access_token = accessToken,
                    device_id = deviceId
                };
            pRegisterAction.facebook_register_credentials = pFacebookRegisterCredentials;
            Msg.register_action = pRegisterAction;
        }

        public override pMessage.Type ProtoActionType
        {
            get { return pMessage.Type.register_action; }
        }

        protected override IExtensible ProtoMessage
        {
            get
            {
                return Msg.register_action;
            }
        }

        public override string ToString()
        {
            switch (Msg.register_action.type)
            {
                case pCredentialsType.GUEST:
                    return "RegisterAction.GUEST Name: " + Msg.register_action.guest_register_credentials.nickname + ", DeviceId: " + Msg.register_action.guest_register_credentials.device_id;
                case pCredentialsType.FACEBOOK:
                    // The Facebook text includes the name, device id and Facebook id, but not the
                    // access token.
                    return "RegisterAction.FACEBOOK Name: " + Msg.register_action.facebook_register_credentials.nickname
                        + ", device_id: " + Msg.register_action.facebook_register_credentials.device_id + ", facebook_id: " + Msg.register_action.facebook_register_credentials.facebook_id;
                default:
                    return "Invalid registration action";
            }
        }

        public override GameState RequiredGameState
        {
            get { return GameState.Init | GameState.Account; }
        }

        public override bool Logging
        {
            get { return true; }
        }
    }
}
