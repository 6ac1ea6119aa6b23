/*
 * Declares plain data classes for a card payment, its refunds and its payer, nested so that detail
 * objects such as bank info, point of interaction, charges, fees and refunds hang off one another
 * by property. No class has logic or constructors; each holds only auto-properties, so reference
 * members stay null until something assigns them. Property names are lower-case with underscores,
 * so a serializer that matches by name needs the incoming fields spelled exactly that way. Most
 * values are strings that keep amounts, dates and ids as raw text; MP_RESPOSTA_ESTORNO is the
 * exception and uses long, decimal and DateTime.
 */
using System;
using System.Collections.Generic;

namespace quabeTro.ModelsMercadopago
{
    public class BankInfo
    {
        /// <summary>
        /// is_same_bank_account_owner is kept as text rather than bool, so callers must interpret
        /// its value themselves.
        /// </summary>
        public string is_same_bank_account_owner { get; set; }
        public Collector collector { get; set; }
        public Payer payer { get; set; }
    }

    public class MPPhone
    {
        public string area_code { get; set; }
        public string number { get; set; }
        public string extension { get; set; }
    }

    public class MPPayer
    {
        public string first_name { get; set; }
        public string last_name { get; set; }
        /// <summary>
        /// phone is typed Phone, which has only area_code and number, not the MPPhone shape above,
        /// so this payer carries no extension.
        /// </summary>
        public Phone phone { get; set; }
        public string email { get; set; }
        public string entity_type { get; set; }
        public string id { get; set; }
        /// <summary>
        /// identification uses Identification (identification_type, identification_number), not
        /// MPIdentification (number, type), so the inner property names differ.
        /// </summary>
        public Identification identification { get; set; }
        public string operator_id { get; set; }
        public string type { get; set; }
        public string account_id { get; set; }
        public string long_name { get; set; }
    }

    public class AdditionalInfo
    {
        public string authentication_code { get; set; }
        public string available_balance { get; set; }
        public BankInfo bank_info { get; set; }
        public string ip_address { get; set; }
        public List<MPItem> items { get; set; }
        public string nsu_processadora { get; set; }
        /// <summary>
        /// payer here is typed Payer, not the MPPayer class declared in this file.
        /// </summary>
        public Payer payer { get; set; }
    }

    public class Cardholder
    {
        public Identification identification { get; set; }
        public string name { get; set; }
    }

    public class Accounts
    {
        public string from { get; set; }
        public string to { get; set; }
    }

    public class Amounts
    {
        public string original { get; set; }
        public string refunded { get; set; }
    }

    /// <summary>
    /// Metadata has no properties, so an instance records only that a metadata object was present
    /// and keeps none of its contents.
    /// </summary>
    public class Metadata
    {
    }

    public class ChargesDetail
    {
        public Accounts accounts { get; set; }
        public Amounts amounts { get; set; }
        public string client_id { get; set; }
        public string date_created { get; set; }
        public string id { get; set; }
        public string last_updated { get; set; }
        public Metadata metadata { get; set; }
        public string name { get; set; }
        /// <summary>
        /// Refund charges are held as plain strings, not as ChargesDetail objects.
        /// </summary>
        public List<string> refund_charges { get; set; }
        public string reserve_id { get; set; }
        public string type { get; set; }
    }

    public class FeeDetail
    {
        public string amount { get; set; }
        public string fee_payer { get; set; }
        public string type { get; set; }
    }

    public class Order
    {
        public string id { get; set; }
        public string type { get; set; }
    }

    public class MPIdentification
    {
        public string number { get; set; }
        public string type { get; set; }
    }

    public class ApplicationData
    {
        public string name { get; set; }
        public string version { get; set; }
    }

    public class BusinessInfo
    {
        public string sub_unit { get; set; }
        public string unit { get; set; }
    }

    public class TransactionData
    {
        public BankInfo bank_info { get; set; }
        public string bank_transfer_id { get; set; }
        public string financial_institution { get; set; }
        public string qr_code { get; set; }
        public string qr_code_base64 { get; set; }
        public string transaction_id { get; set; }
    }

    public class PointOfInteraction
    {
        public ApplicationData application_data { get; set; }
        public BusinessInfo business_info { get; set; }
        public string sub_type { get; set; }
        public TransactionData transaction_data { get; set; }
        public string type { get; set; }
    }

  public class Source
  {
    public string id { get; set; }
    public string name { get; set; }
    public string type { get; set; }
  }

  /// <summary>
  /// Refund keeps every scalar as a string, unlike MP_RESPOSTA_ESTORNO below, so an amount such as
  /// "10.50" stays as text and is never parsed here.
  /// </summary>
  public class Refund
    {
        public string adjustment_amount { get; set; }
        public string amount { get; set; }
        public string date_created { get; set; }
        public string external_refund_id { get; set; }
        public string funder { get; set; }
        public string id { get; set; }
        public List<string> labels { get; set; }
        public Metadata metadata { get; set; }
        public List<string> partition_details { get; set; }
        public string payment_id { get; set; }
        public string reason { get; set; }
        public string refund_mode { get; set; }
    public Source source { get; set; }
    public string status { get; set; }
        public string unique_sequence_number { get; set; }
    }

  public class Phone
  {
    public string area_code { get; set; }
    public string number { get; set; }
  }

  public class Identification
  {
    public string identification_type { get; set; }
    public string identification_number { get; set; }
  }

  public class PaymentMethods
  {
    public List<ExcludedPaymentMethod> excluded_payment_methods { get; set; }
    public List<ExcludedPaymentType> excluded_payment_types { get; set; }
    /// <summary>
    /// installments is the only numeric member here; an instance built without setting it holds 0.
    /// </summary>
    public int installments { get; set; }
  }

  public class ExcludedPaymentMethod
  {
    public string id { get; set; }
  }

  public class ExcludedPaymentType
  {
    public string id { get; set; }
  }

  /// <summary>
  /// Like Metadata, MetadataReturn has no properties.
  /// </summary>
  public class MetadataReturn
  {
  }



  public class AddressReturn
  {
    public string zip_code { get; set; }
    public string street_name { get; set; }
    /// <summary>
    /// street_number is object, so it can take either a number or text without a type mismatch.
    /// </summary>
    public object street_number { get; set; }
    
  }

  public class IdentificationReturn
  {
    public string number { get; set; }
    public string type { get; set; }
  }

  public class RedirectUrlsReturn
  {
    public string failure { get; set; }
    public string pending { get; set; }
    public string success { get; set; }
  }

  public class ShipmentsReturn
  {
    /// <summary>
    /// default_shipping_method is object, so its shape is left open.
    /// </summary>
    public object default_shipping_method { get; set; }
    public ReceiverAddressReturn receiver_address { get; set; }
  }







  
  /// <summary>
  /// Typed counterpart of Refund: ids are long, amounts decimal and date_created DateTime, so
  /// incoming values must convert to these types. unique_sequence_number and reason are object and
  /// accept any shape.
  /// </summary>
  public class MP_RESPOSTA_ESTORNO
  {
    public long id { get; set; }
    public long payment_id { get; set; }
    public decimal amount { get; set; }
    public Metadata metadata { get; set; }
    public Source source { get; set; }
    public DateTime date_created { get; set; }
    public object unique_sequence_number { get; set; }
    public string refund_mode { get; set; }
    public decimal adjustment_amount { get; set; }
    public string status { get; set; }
    public object reason { get; set; }
    /// <summary>
    /// labels and partition_details are lists of object, so their entries stay untyped.
    /// </summary>
    public List<object> labels { get; set; }
    public List<object> partition_details { get; set; }
  }

  public class Data
  {
    public string id { get; set; }
  }

  /// <summary>
  /// Holds card holder data under upper-case names, all as strings; TITULAR_NUMERO is text, so a
  /// value like "12A" fits.
  /// </summary>
  public class MP_TITULAR_CARTAO
  {
    public string TITULAR_CPF { get; set; }
    public string TITULAR_NOME { get; set; }
    public string TITULAR_CEP { get; set; }
    public string TITULAR_RUA { get; set; }
    public string TITULAR_NUMERO { get; set; }
  }
}
