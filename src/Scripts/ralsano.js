// Filtros de propiedades: arma el JSON de criterios (jsonData) con los campos data-clave de un
// formulario y pone la respuesta parcial del controlador en lugar de la sección indicada.
function criterios(form) {
    var c = { searchTextParam: '' };
    form.querySelectorAll('[data-clave]').forEach(function (e) {
        c[e.getAttribute('data-clave')] = e.type === 'checkbox' ? e.checked : e.value;
    });
    return c;
}

function enviar(url, datos) {
    return fetch(url, {
        method: 'POST', credentials: 'same-origin', body: datos,
        headers: { 'Content-Type': 'application/x-www-form-urlencoded', 'X-Requested-With': 'XMLHttpRequest' }
    }).then(function (r) { return r.text(); });
}

function filtrar(form, url, destino) {
    enviar(url, 'jsonData=' + encodeURIComponent(JSON.stringify(criterios(form)))).then(function (html) {
        document.getElementById(destino).outerHTML = html;
    });
    return false;
}

function cambiarVista(esLista) {
    enviar('/PropertiesList/SetLayoutType', 'pLayoutList=' + esLista).then(function () { location.reload(); });
}
