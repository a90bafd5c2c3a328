namespace PayamakService;

/// <summary>
/// A text message as the SMS service passes it between its hubs, controllers and GSM workers. A worker completes
/// SendResult once it has tried to send the message.
/// </summary>
public class Message
{
    public int ID { get; set; }
    public int AccountId { get; set; }
    public string Text { get; set; }
    public long Mobile { get; set; }
    public string SenderNumber { get; set; }
    public int RefrenceID { get; set; }
    public DateTime Date { get; set; } = DateTime.Now;
    public bool DeliveryStatus { get; set; }
    // Not read from a request, and not walked by the model validator (its Task.Result would wait for the send).
    [Newtonsoft.Json.JsonIgnore, System.Text.Json.Serialization.JsonIgnore, Microsoft.AspNetCore.Mvc.ModelBinding.Validation.ValidateNever]
    public TaskCompletionSource<bool> SendResult { get; } = new TaskCompletionSource<bool>();
}
