/*
 * Builds the login message in one of two credential forms, guest or Facebook, chosen by which
 * constructor runs. Each constructor sets the credential type and fills only the matching
 * credentials block. ToString picks its text from that type and leaves out the auth key. An
 * unknown type is reported to the error log, and ToString then falls back to the base text. The
 * action needs the Init or Account state and has Logging turned on.
 */
using Planet.Enums;
using Planet.Tools;
using ProtoBuf;
using protocol;

namespace Planet.Model.Network.Protobuf.Action
{
    public class LoginAction : ProtoAction
    {
        /// <summary>
        /// Guest form: id, auth key and device id. The factory passes UserAuthId, UserAuthKey and
        /// UniqueIdentifier.
        /// </summary>
        public LoginAction(long authId, string authKey, string deviceId)
        {
            var pLoginAction = new pLoginAction
                {
                    type = pCredentialsType.GUEST,
                    guest_login_credentials = new pGuestLoginCredentials
                        {
                            id = authId,
                            auth_key = authKey,
                            device_id = deviceId,
                        }
                };
            Msg.login_action = pLoginAction;
        }

        /// <summary>
        /// Facebook form: the same id and device id plus the Facebook id. The auth key comes fourth
        /// here but second in the guest form.
        /// </summary>
        public LoginAction(long authId, string facebookId, string deviceId, string authKey)
        {
            var pLoginAction = new pLoginAction
                {
                    type = pCredentialsType.FACEBOOK,
                    facebook_login_credentials = new pFacebookLoginCredentials
                        {
                            id = authId,
                            facebook_id = facebookId,
                            device_id = deviceId,
                            auth_key = authKey
                        }
                };
            Msg.login_action = pLoginAction;
        }

        protected override IExtensible ProtoMessage
        {
            get
            {
                return Msg.login_action;
            }
        }

        public override bool Logging
        {
            get
            {
                return true;
            }
        }

        public override pMessage.Type ProtoActionType
        {
            get { return pMessage.Type.login_action; }
        }

        public override GameState RequiredGameState
        {
            get { return GameState.Init | GameState.Account; }
        }

        public override string ToString()
        {
            // Each case reads only the credentials block that its constructor filled.
            switch (Msg.login_action.type)
            {
                case pCredentialsType.GUEST:
                    return string.Format("LoginAction [pGuestLoginCredentials:  id={0} ; device_id={1}]",
                                     Msg.login_action.guest_login_credentials.id,
                                     Msg.login_action.guest_login_credentials.device_id);

                case pCredentialsType.FACEBOOK:
                    return string.Format("LoginAction [pFacebookLoginCredentials:  id={0} ; device_id={1} facebook_id={2}]",
                                     Msg.login_action.facebook_login_credentials.id,
                                     Msg.login_action.facebook_login_credentials.device_id,
                                     Msg.login_action.facebook_login_credentials.facebook_id);
                default:
                    Logger.LogToReport(Logger.LogComponents.Errors, "Unknown login action type: " + Msg.login_action.type);
                    break;
            }
            return base.ToString();
        }
    }
}
