/*
 * Form models for account management; SetPasswordViewModel requires a new password of 6 to 100
 * characters and a matching confirmation.
 */
namespace Ralsano.Models
{
    using System.ComponentModel.DataAnnotations;

    public class FactorViewModel
    {
        public string Purpose { get; set; }
    }

    public class SetPasswordViewModel
    {
        /// <summary>
        /// In the message, {0} becomes the display name and {2} the minimum length, 6.
        /// </summary>
        [Required]
        [StringLength(100, ErrorMessage = "{0} debe tener al menos {2} caracteres de longitud.", MinimumLength = 6)]
        [DataType(DataType.Password)]
        [Display(Name = "Contraseña nueva")]
        public string NewPassword { get; set; }

        [DataType(DataType.Password)]
        [Display(Name = "Confirme la contraseña nueva")]
        [Compare("NewPassword", ErrorMessage = "La contraseña nueva y la contraseña de confirmación no coinciden.")]
        public string ConfirmPassword { get; set; }
    }
}
