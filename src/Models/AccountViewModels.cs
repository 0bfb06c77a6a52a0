/*
 * Form models for the account pages: both email forms require an email, and
 * ExternalLoginListViewModel carries only the return URL.
 */
using System.ComponentModel.DataAnnotations;

namespace Ralsano.Models
{
    public class ExternalLoginConfirmationViewModel
    {
        [Required]
        [Display(Name = "Correo electrónico")]
        public string Email { get; set; }
    }

    public class ExternalLoginListViewModel
    {
        public string ReturnUrl { get; set; }
    }

    public class ForgotViewModel
    {
        [Required]
        [Display(Name = "Correo electrónico")]
        public string Email { get; set; }
    }
}
