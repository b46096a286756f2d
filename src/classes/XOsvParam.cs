namespace evrario.classes
{
    /// <summary>
    /// One lighting reading of a place; it is read like a microclimate parameter.
    /// </summary>
    class XOsvParam : XMicroParam
    {
        public XOsvParam(string caption) : base(caption)
        {
        }
    }

    /// <summary>
    /// Tag of a lighting document button: the place Id and the reading it opens.
    /// </summary>
    class button_tag
    {
        public int Id { get; set; }
        public osv_params osv_param { get; set; }
    }
}
