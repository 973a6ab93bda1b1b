/// <summary>Something the player's camera ray can point at and use.</summary>
public interface IInteractable
{
    string _interactToolip { get; set; }
    void Interact();
}
