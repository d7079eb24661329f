// Calendar for BraneLio.WebControl.DateSelect: showCalendar(inputId, format, name) opens a month
// view under the input; picking a day writes it in the given format (y = year, mm = month, dd = day).
function showCalendar(id, format, name) {
    var input = document.getElementById(id);
    var box = document.getElementById('calendar_' + id);
    if (box) { box.parentNode.removeChild(box); return false; }
    var parts = /^(\d{4})-(\d{1,2})-(\d{1,2})/.exec(input.value);
    var shown = parts ? new Date(+parts[1], parts[2] - 1, 1) : new Date();
    box = document.createElement('div');
    box.id = 'calendar_' + id;
    box.className = 'calendar';
    box.style.cssText = 'position:absolute;background:#fff;border:1px solid #999;padding:4px;z-index:1000;font:12px sans-serif';
    input.parentNode.insertBefore(box, input.nextSibling);
    function pad(n) { return n < 10 ? '0' + n : '' + n; }
    function draw() {
        var y = shown.getFullYear(), m = shown.getMonth();
        var html = '<div><a href="#" data-step="-1">&lt;</a> ' + y + '-' + pad(m + 1) + ' <a href="#" data-step="1">&gt;</a></div><table><tr>';
        var week = ['日', '一', '二', '三', '四', '五', '六'];
        for (var i = 0; i < 7; i++) html += '<th>' + week[i] + '</th>';
        html += '</tr><tr>';
        var first = new Date(y, m, 1).getDay(), days = new Date(y, m + 1, 0).getDate();
        for (i = 0; i < first; i++) html += '<td></td>';
        for (var d = 1; d <= days; d++) {
            html += '<td><a href="#" data-day="' + d + '">' + d + '</a></td>';
            if ((first + d) % 7 == 0) html += '</tr><tr>';
        }
        box.innerHTML = html + '</tr></table>';
    }
    box.onclick = function (e) {
        var t = e.target || e.srcElement;
        if (t.getAttribute('data-step')) { shown = new Date(shown.getFullYear(), shown.getMonth() + (+t.getAttribute('data-step')), 1); draw(); }
        else if (t.getAttribute('data-day')) {
            input.value = format.replace('y', shown.getFullYear()).replace('mm', pad(shown.getMonth() + 1)).replace('dd', pad(+t.getAttribute('data-day')));
            box.parentNode.removeChild(box);
        }
        return false;
    };
    draw();
    return false;
}
