/*
 * Data shapes for a hosted-checkout payment. They cover the preference sent (items, payer, payment
 * methods, fee, expiry and notification settings), the reply with the payment link, and pieces of
 * payment details read back. external_reference appears in both the request and the reply, which
 * lets them be matched.
 */
using System.Collections.Generic;

namespace quabeTro.ModelsMercadopago
{
    /// <summary>
    /// Pedido de pagamento (Checkout Pro) enviado ao MercadoPago: POST /checkout/preferences.
    /// </summary>
    public class MP_PREFERENCES
    {
        public List<Item> items { get; set; }
        public Payer payer { get; set; }
        public PaymentMethods payment_methods { get; set; }
        /// <summary>
        /// marketplace_fee is a decimal amount, like unit_price.
        /// </summary>
        public decimal marketplace_fee { get; set; }
        public string notification_url { get; set; }
        public string external_reference { get; set; }
        /// <summary>
        /// expires is a flag; the two expiration dates are plain strings, so their format is
        /// whatever text the caller writes.
        /// </summary>
        public bool expires { get; set; }
        public bool binary_mode { get; set; }
        public string expiration_date_from { get; set; }
        public string expiration_date_to { get; set; }
        public string statement_descriptor { get; set; }
    }

    /// <summary>
    /// Resposta do MercadoPago ao pedido: init_point é o link de pagamento aberto no navegador.
    /// </summary>
    public class MP_PREFERENCES_RETURN
    {
        public string id { get; set; }
        public string init_point { get; set; }
        public string notification_url { get; set; }
        public string external_reference { get; set; }
    }

    public class Item
    {
        public string title { get; set; }
        /// <summary>
        /// Here quantity is an int and unit_price a decimal, unlike in MPItem.
        /// </summary>
        public int quantity { get; set; }
        public string currency_id { get; set; }
        public decimal unit_price { get; set; }
    }

    public class Payer
    {
        public string first_name { get; set; }
        public string last_name { get; set; }
        public string email { get; set; }
        public Phone phone { get; set; }
        public Identification identification { get; set; }
        public Address address { get; set; }
        /// <summary>
        /// The payer's dates are also strings, sent exactly as the caller formats them.
        /// </summary>
        public string date_created { get; set; }
        public string registration_date { get; set; }
        public string last_purchase { get; set; }
        public bool is_first_purchase_online { get; set; }
        public bool is_prime_user { get; set; }
    }

    public class Address
    {
        public string zip_code { get; set; }
        public string street_name { get; set; }
        public string street_number { get; set; }
    }

    /// <summary>
    /// Item como vem nas informações adicionais de um pagamento.
    /// </summary>
    public class MPItem
    {
        public string id { get; set; }
        public string title { get; set; }
        /// <summary>
        /// In this shape quantity and unit_price arrive as strings, so they must be parsed before
        /// any arithmetic.
        /// </summary>
        public string quantity { get; set; }
        public string unit_price { get; set; }
    }

    public class Collector
    {
        public string account_id { get; set; }
        public string long_name { get; set; }
        /// <summary>
        /// Uses MPIdentification, not the Identification type that Payer uses.
        /// </summary>
        public MPIdentification identification { get; set; }
    }

    public class ReceiverAddressReturn
    {
        public string zip_code { get; set; }
        public string street_name { get; set; }
        /// <summary>
        /// street_number is object, so it accepts whatever JSON type arrives, a number or a string.
        /// </summary>
        public object street_number { get; set; }
    }
}
