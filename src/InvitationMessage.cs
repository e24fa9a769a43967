/// <summary>
/// A friend invitation from the game server, answered by accepting or refusing it.
/// </summary>
public class InvitationMessage : Message
{
    public string inviter_udid;
    public string invitee_udid;
    public string inviter_nickname;
    public string invitee_nickname;
}
